/*
 * Builds one search result item from a stream of indexed field name/value pairs. The constructor
 * registers one email, security, general and tag populator, all sharing the retriever it is given.
 * BuildItem initializes every populator and feeds each non-empty pair to all of them. It then
 * takes the general populator's common fields as the result item and attaches the email, tag and
 * security parts to that object. ResultItem exposes the item from the latest build, so a caller
 * reads it after BuildItem returns.
 */
using System;
using System.Collections.Generic;
using DM2ContentIndexingMsg;

namespace Pelvevel.InfoRetrieval
{
    public class FieldToResultAccumulator
    {
        /// <summary>
        /// Set by the constructor and by the write-only FieldRetriever property; BuildItem and
        /// BuildItemField do nothing while it is null, which only that property can cause.
        /// </summary>
        private IFieldRetrievalStrategy fieldRetriever;
        /// <summary>
        /// Keyed by type, so it holds at most one populator of each type, and BuildItem fetches
        /// each one with Find&lt;T&gt;.
        /// </summary>
        protected KeyedByTypeCollection<IFieldPopulator> populators;
        /// <summary>
        /// Null until a build finds a general populator; a build without one keeps the previous
        /// item, and the other parts are attached to that previous item.
        /// </summary>
        private GResultItem currentResultItem;

        /// <summary>
        /// The log level is read once, when the accumulator is constructed, so later changes to the
        /// level do not change how much this instance logs.
        /// </summary>
        protected bool VERBOSE = CVInfoRetrievalModule.Recorder.GetLogLevel() >= 5;

        public FieldToResultAccumulator(IFieldRetrievalStrategy retriever)
        {
            if (retriever != null)
            {
                populators = new KeyedByTypeCollection<IFieldPopulator>();
                populators.Add(new EmailFieldsPopulator(retriever));
                populators.Add(new SecurityFieldsPopulator(retriever));
                populators.Add(new GeneralFieldsPopulator(retriever));
                populators.Add(new TagFieldsPopulator(retriever));
                fieldRetriever = retriever;

                if (VERBOSE) CVInfoRetrievalModule.Recorder.debugLvl(5, " Initialized {0} & populators with FieldRetriever ", this.GetType().ToString());
            }
            else
            {
                // A null retriever is rejected here, so a constructed accumulator always starts
                // with four populators and a non-null retriever.
                throw new Exception(" Null Retriever passed to FieldResultAccumulator ");
            }
        }

        /// <summary>
        /// Returns false when no retriever is set, or when an exception during traversal or
        /// assembly was logged and swallowed; true means the item was built.
        /// </summary>
        public bool BuildItem(IFieldEnumerator fieldIterator)
        {
            bool bSucceded = false;
            string fn = @"FieldToResultAccumulator:BuildItem";

            if(fieldRetriever == null)
            {
                CVInfoRetrievalModule.Recorder.DebugLvl(fn, 4, " Null Field Iterator passed ");
                return bSucceded;
            }

            if (VERBOSE) CVInfoRetrievalModule.Recorder.DebugLvl(fn, 5, " Initialized {0} & populators with retrievers and starting ResultItem population ", this.GetType().ToString());

            foreach (IFieldPopulator fieldPop in populators)
            {
                // Runs before the try block, so an exception from a populator's Initialize reaches
                // the caller instead of being logged.
                fieldPop.Initialize();
            }

            try
            {
                if(VERBOSE) CVInfoRetrievalModule.Recorder.DebugLvl(fn, 5, " Starting Field traversal for ResultItem  ", this.GetType().ToString());

                while (fieldIterator.MoveNext())
                {
                    // Pairs whose name or value is null or empty are skipped, so the populators
                    // never receive empty input.
                    if (!string.IsNullOrEmpty(fieldIterator.CurrentField) && !string.IsNullOrEmpty(fieldIterator.CurrentFieldVal))
                    {
                        BuildItemField(fieldIterator.CurrentField, fieldIterator.CurrentFieldVal);
                    }
                }

                // The general populator goes first because its CommonFields object becomes the
                // item that the email, tag and security parts are attached to; without it those
                // parts are skipped while currentResultItem is null.
                GeneralFieldsPopulator gpop = populators.Find<GeneralFieldsPopulator>();

                if (gpop != null)
                {
                    if (VERBOSE) CVInfoRetrievalModule.Recorder.debugLvl(5, " Populating {0} for ResultItem  ", gpop.CommonFields.GetType().ToString());

                    currentResultItem = gpop.CommonFields;
                }

                EmailFieldsPopulator epop = populators.Find<EmailFieldsPopulator>();

                if (epop != null && currentResultItem != null)
                {
                    if (VERBOSE) CVInfoRetrievalModule.Recorder.debugLvl(5, " Populating {0} for ResultItem  ", epop.EmailItemFields.GetType().ToString());

                    // Each build creates a new GAppSpecificResult, which replaces any earlier one
                    // on the item instead of merging with it.
                    currentResultItem.appSpecific = new GAppSpecificResult();
                    currentResultItem.appSpecific.eMail = epop.EmailItemFields;
                }

                TagFieldsPopulator tpop = populators.Find<TagFieldsPopulator>();

                if (tpop != null && currentResultItem != null)
                {
                    if (VERBOSE) CVInfoRetrievalModule.Recorder.debugLvl(5, " Populating {0} for ResultItem  ", tpop.TagFields.GetType().ToString());

                    currentResultItem.tags = tpop.TagFields;
                }

                SecurityFieldsPopulator securitypop = populators.Find<SecurityFieldsPopulator>();

                if (securitypop != null && currentResultItem != null)
                {
                    if (VERBOSE) CVInfoRetrievalModule.Recorder.debugLvl(5, " Populating {0} for ResultItem  ", securitypop.SecurityFields.GetType().ToString());

                    currentResultItem.security = securitypop.SecurityFields;
                }

                bSucceded = true;
            }
            catch (Exception ex)
            {
                CVInfoRetrievalModule.Recorder.debugLvl(1, "During FieldToResultAccumulation, Exception:[{0}] occurred at:[{1}]", ex.Message, ex.Source);
                CVInfoRetrievalModule.Recorder.debugLvl(5, "Exception StackTrace:[{0}]\nInnerException:[{1}]", ex.StackTrace, ex.InnerException?.ToString());
            }

            return bSucceded;
        }

        /// <summary>
        /// Sends every pair to every populator, whatever its type, and always returns false;
        /// BuildItem ignores the result.
        /// </summary>
        private bool BuildItemField(string field, string val)
        {
            if(fieldRetriever == null)
            {
                return false;
            }

            foreach (IFieldPopulator fieldPop in populators)
            {
                fieldPop.Populate(field, val);
            }

            return false;
        }

        /// <summary>
        /// Only replaces the field checked by BuildItem; the populators keep the retriever they
        /// were constructed with.
        /// </summary>
        public IFieldRetrievalStrategy FieldRetriever
        {
            set { fieldRetriever = value; }
        }

        public GResultItem ResultItem
        {
            get { return currentResultItem; }
        }

        /// <summary>
        /// Replacing the collection changes which parts a build can attach, because missing types
        /// make Find&lt;T&gt; return null; a null collection throws in the Initialize loop, outside
        /// the try.
        /// </summary>
        public KeyedByTypeCollection<IFieldPopulator> Populators
        {
            get {  return populators; }
            set { populators = value; }
        }

    }
}
