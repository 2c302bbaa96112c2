/*
 * Turns the tagusers field into the list of user/tag pairs on TagFields, which the constructor
 * creates empty through Initialize. Every other field passes the base check and is ignored.
 */
using System;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// Tag specific determination mechanism that populates 
    /// Tags
    /// </summary>
    public class TagFieldsPopulator : AFieldPopulator
    {
        /// <summary>
        ///  Ctor
        /// </summary>
        /// <param name="retriever"></param>
        public TagFieldsPopulator(IFieldRetrievalStrategy retriever)
            : base(retriever)
        {
            // Initialize
            Initialize();
        }

        /// <summary>
        /// Initializer method specific to Tags populator
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            TagFields = new DM2ContentIndexingMsg.GTags();
            return true;
        }

        /// <summary>
        /// Populate Tags data 
        /// <param name="field">Field Name</param>
        /// <param name="val">Tag value</param>
        /// </summary>
        /// <returns></returns>
        public override bool Populate(string field, string val)
        {
            if (!base.Populate(field,val))
            {
                return false;
            }

            try
            {
                // FieldAsString is read for this test and again for the split, and both reads
                // reflect the value the base call just stored.
                if (field == "tagusers" && !string.IsNullOrEmpty(_retriever.FieldAsString))
                {
                    string[] userTagPairs = _retriever.FieldAsString.Split(';');
                    if (null != userTagPairs && userTagPairs.Length > 0)
                    {
                        // A new list replaces any earlier one, so a second tagusers call keeps
                        // only its own pairs.
                        TagFields.tag = new List<DM2ContentIndexingMsg.GTag>();
                        // For each entry, split by '/' into user id and tag id
                        foreach (string userTagPair in userTagPairs)
                        {
                            DM2ContentIndexingMsg.GTag item = new DM2ContentIndexingMsg.GTag();
                            if (null != userTagPair )
                            {
                                string[] userAndTagId = userTagPair.Split('/');
                                // Only entries with exactly two parts are kept. For example,
                                // "u1/t1;u2/t2;bad;a/b/c" gives two tags, userId u1 with id t1 and
                                // userId u2 with id t2. "bad" (one part), "a/b/c" (three parts)
                                // and an empty entry after a trailing semicolon are skipped.
                                if (null != userAndTagId && userAndTagId.Length > 0 && userAndTagId.Length == 2)
                                {
                                    item.userId = userAndTagId[0];
                                    item.id = userAndTagId[1];
                                    TagFields.tag.Add(item); 
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CVInfoRetrievalModule.Recorder.debugLvl(1, "During Tag Fields population, Exception:[{0}] occurred at:[{1}]",
                    ex.Message, ex.Source);
                CVInfoRetrievalModule.Recorder.debugLvl(5, "Exception StackTrace:[{0}]\nInnerException:[{1}]",
                    ex.StackTrace, ex.InnerException?.ToString());
            }

            // As with the other populators, a caught exception still yields true, and TagFields
            // keeps the pairs added before the failure.
            return true;
        }

        /// <summary>
        /// Member containing the Tag fields
        /// </summary>
        public DM2ContentIndexingMsg.GTags TagFields { get; set; }
    }
}
