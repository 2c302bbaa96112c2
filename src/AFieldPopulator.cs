using System;

using Pelvevel.InfoRetrieval.Utils;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// Defines an abstract base class for all the FieldPopulators
    /// This class is to be used to extract the fields therein and populate the structures 
    /// used by the Search results, Entities etc.
    /// Derived classes are responsible for the instance creation providing meangingul field types 
    /// and populating the same 
    /// </summary>
    public abstract class AFieldPopulator : IFieldPopulator
    {
        /// <summary>
        /// Each Field population will be defined by the retrieval strategy which is pushed to it. 
        /// </summary>
        protected IFieldRetrievalStrategy _retriever = null;

        /// <summary>
        /// This is the setter function to change the retriever strategy
        /// </summary>
        public IFieldRetrievalStrategy retriever
        {
           set
           {
              _retriever = value;
           }
        }

        /// <summary>
        /// Initializer method for initializations of the derived class.
        /// Do Not initialize in Constructor.
        /// </summary>
        /// <returns></returns>
        public virtual bool Initialize()
        {
            if (VERBOSE)
            {
                CVInfoRetrievalModule.Recorder.debugLvl(5, "Initializing the FieldPopulator:[{0}]", GetType().ToString());
            }
            return true;
        }

        // Ctor
        public AFieldPopulator(IFieldRetrievalStrategy retriever)
        {
            _retriever = retriever;
        }

        /// <summary>
        /// Main function to extract out the 
        /// <param name="field">Field to be extracted</param>
        /// <param name="val">Val associated with the field</param> 
        /// </summary>
        public virtual bool Populate(string field, string val)
        {
            bool bRet = false;
            string sourceStr = "AFieldPopulator:Populate";

            try
            {
                if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(val))
                {
                    CVInfoRetrievalModule.Recorder.DebugLvl(sourceStr, 1,
                        "IndexProfile Field/Val value was null/empty");
                    bRet = false;
                }
                else if (_retriever != null)
                {
                    // Checking to see if the Base implementation allows 
                    _retriever.FieldValue = val;

                    if (_retriever.IsInit == true)
                    {
                        if (VERBOSE)
                        {
                            CVInfoRetrievalModule.Recorder.DebugLvl(sourceStr, 5,
                                " Trying FieldPopulation using [{0}] , for field:{1} -> Val:{2}", GetType().ToString(), field, val);
                        }

                        bRet = true;
                    }
                }
                else
                {
                    CVInfoRetrievalModule.Recorder.debugLvl(1," FieldRetriever not Initialized!! ");
                }
            }
            catch (Exception ex)
            {
                CVInfoRetrievalModule.Recorder.DebugLvl(sourceStr, 1,
                    "During Field Population Exception:[{0}] occurred at:[{1}]",
                    ex.Message, ex.Source);
                CVInfoRetrievalModule.Recorder.debugLvl(5,"Exception StackTrace:[{0}]\nInnerException:[{1}]",
                    ex.StackTrace, ex.InnerException?.ToString());
            }

            return bRet;
        }

        // Set based on logger settings
        public bool VERBOSE = (CVInfoRetrievalModule.Recorder.GetLogLevel() >= 5);
    }
}
