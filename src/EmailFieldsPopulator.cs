using System;
using System.Linq;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// Email Specific version of the FieldPopulator.
    /// This populator only deals with the email items.
    /// </summary>
    public class EmailFieldsPopulator : AFieldPopulator
    {
        /// <summary>
        /// Initializer method specific to Email populator
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                return false;
            }

            EmailItemFields = new DM2ContentIndexingMsg.GEMailResult();
            return true;
        }

        /// <summary>
        /// Append the special flag with a delimiter "_" 
        /// but only if both are non-empty.
        /// Ensures a string object is returned.
        /// </summary>
        /// <param name="previousValue"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private string appendSpecialFlag(string previousValue, string newValue)
        {
            // Ensure a non-null object is returned.
            if ((string.IsNullOrEmpty(previousValue) && string.IsNullOrEmpty(newValue)))
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(previousValue))
            {
                return newValue;
            }

            if (string.IsNullOrEmpty(newValue))
            {
                return previousValue;
            }

            return string.Format("{0}_{1}", previousValue, newValue);
        }

        /// <summary>
        /// Populates the fields and values 
        /// <param name="field">Fields to be populated - Email Fields</param>
        /// <param name="val">Value for the field - Email</param>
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
                switch (field)
                {
                    // DCFlags
                    case "dcflags":
                        // Some special case occurrences where the 
                        //      attachment name is populated in the dcflags as well
                        if (null == EmailItemFields.specialFlag )
                        {
                            EmailItemFields.specialFlag = string.Empty;
                        }

                        EmailItemFields.specialFlag = appendSpecialFlag(EmailItemFields.specialFlag, _retriever.FieldAsString);
                        break;

                    // Mbox
                    case "mbox":
                        EmailItemFields.mailBox = _retriever.FieldAsString;
                        break;

                    // Conv : Subject
                    case "conv":
                        EmailItemFields.subject = _retriever.FieldAsString;
                        EmailItemFields.subjectHTML = EmailItemFields.subject;
                        break;

                    // Links
                    case "lnks":
                        EmailItemFields.links = _retriever.FieldAsString;
                        break;

                    // lnkows
                    case "lnkows":
                        EmailItemFields.linkOwners = _retriever.FieldAsString;
                        break;

                    // atto
                    case "atto":
                        EmailItemFields.attachedTo = _retriever.FieldAsString;
                        break;

                    // attachments
                    case "atts":
                        EmailItemFields.attachments = _retriever.FieldAsString;
                        // atts contain the file path
                        if (!string.IsNullOrWhiteSpace(EmailItemFields.attachments))
                        {
                            if (null == EmailItemFields.specialFlag)
                            {
                                EmailItemFields.specialFlag = string.Empty;
                            }

                            EmailItemFields.specialFlag = appendSpecialFlag(EmailItemFields.specialFlag, "HasAttach");
                        }
                        break;

                    // to
                    case "to":
                        EmailItemFields.to = Utils.Helper.RemoveGUID(_retriever.FieldAsString);
                        break;

                    // from
                    case "from":
                        EmailItemFields.from = Utils.Helper.RemoveGUID(_retriever.FieldAsString);
                        break;

                    // cc
                    case "cc":
                        EmailItemFields.cc = Utils.Helper.RemoveGUID(_retriever.FieldAsString);
                        break;

                    // bcc
                    case "bcc":
                        EmailItemFields.bcc = Utils.Helper.RemoveGUID(_retriever.FieldAsString);
                        break;

                    // tosmtp
                    case "tosmtp":
                        EmailItemFields.smtpTo = _retriever.FieldAsString;
                        break;

                    // fmsmtp
                    case "fmsmtp":
                        EmailItemFields.smtpFrom = _retriever.FieldAsString;
                        break;

                    // ccsmtp
                    case "ccsmtp":
                        EmailItemFields.smtpCC = _retriever.FieldAsString;
                        break;

                    // bcsmtp
                    case "bcsmtp":
                        EmailItemFields.smtpBCC = _retriever.FieldAsString;
                        break;

                    // attname
                    case "attname":
                        // attname contains the file name
                        EmailItemFields.attachmentName = _retriever.FieldAsString;
                        if (!string.IsNullOrWhiteSpace(EmailItemFields.attachmentName))
                        {
                            if (null == EmailItemFields.specialFlag)
                            {
                                EmailItemFields.specialFlag = string.Empty;
                            }

                            EmailItemFields.specialFlag = appendSpecialFlag(EmailItemFields.specialFlag, "IsAttached");
                        }
                        break;

                    // msgflags
                    case "msgflags":
                        EmailItemFields.messageFlags = _retriever.FieldAsInt;
                        break;

                    // xheader
                    case "xheader":
                        EmailItemFields.header = _retriever.FieldAsString;
                        break;
                }
            }

            catch (Exception ex)
            {
                CVInfoRetrievalModule.Recorder.debugLvl(1, "During Email Field Population, Exception:[{0}] occurred at:[{1}]",
                    ex.Message, ex.Source);
                CVInfoRetrievalModule.Recorder.debugLvl(5,"Exception StackTrace:[{0}]\nInnerException:[{1}]",
                    ex.StackTrace, ex.InnerException?.ToString());
            }

            return true;
        }

        /// <summary>
        /// Contains the populated mail fields.
        /// </summary>
        public DM2ContentIndexingMsg.GEMailResult EmailItemFields { get; set; }

        /// <summary>
        /// Ctor for the Email Fields Populator.
        /// </summary>
        /// <param name="retriever"></param>
        internal EmailFieldsPopulator(IFieldRetrievalStrategy retriever) : base (retriever)
        {
            // Initialize the email object
            Initialize();

        }

        
    }

}
