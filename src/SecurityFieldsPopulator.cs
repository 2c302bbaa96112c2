namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// This class defines the process of Security Fields Population.
    /// </summary>
    public class SecurityFieldsPopulator : AFieldPopulator
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="retriever"></param>
        public SecurityFieldsPopulator(IFieldRetrievalStrategy retriever)
            : base(retriever)
        {
            // Initialize
            Initialize();
        }

        /// <summary>
        /// Initializer method specific to Security Fields populator
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            SecurityFields = new DM2ContentIndexingMsg.GSecurity();
            return true;
        }

        /// <summary>
        /// Populate Security Fields Given the Field/Value 
        /// </summary>
        /// <param name="field"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public override bool Populate(string field, string val)
        {
            if (!base.Populate(field,val))
            {
                return false;
            }

            return true;
        }

        // Security Fields
        public DM2ContentIndexingMsg.GSecurity SecurityFields { get; set; }
    }
}
