/*
 * Maps one indexed field/value pair at a time onto a shared result item. The constructor runs
 * Initialize to create an empty CommonFields. Each Populate call first goes through the base
 * check, which hands the value to the retrieval strategy, then reads it back through the
 * strategy's typed accessors into the matching CommonFields member. Callers call Populate once per
 * field of a result and read CommonFields afterwards. Calling Initialize again replaces the object
 * and drops what was gathered, and field names not listed in the switch leave CommonFields
 * untouched.
 */
using System;
using Pelvevel.InfoRetrieval.Utils;
using Pelvevel.Utils;
using DM2WebLib.Utils;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// This class defines how all the fields that exist in a result set or AMG entry 
    /// value population can occur.
    /// </summary>
    public class GeneralFieldsPopulator : AFieldPopulator
    {
        public GeneralFieldsPopulator(IFieldRetrievalStrategy retriever) 
            : base (retriever)
        {
            // Initialize the My required member objects
            Initialize();
        }

        /// <summary>
        /// Initializer method specific to General Fields populator
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // The base Initialize only logs at verbose level and returns true, so CommonFields is
            // created whenever this override runs.
            if (!base.Initialize())
            {
                return false;
            }

            CommonFields = new DM2ContentIndexingMsg.GResultItem();
            return true;
        }

        /// <summary>
        /// Populates field and values.
        /// </summary>
        /// <param name="field">Fields to be populated</param>
        /// <param name="val">Value associated with the field</param>
        /// <returns></returns>
        public override bool Populate(string field, string val)
        {
            // The base call stores val into _retriever.FieldValue, and every _retriever accessor
            // below depends on that. It returns false only when field or val is null or empty, the
            // retriever is null, or the retriever is not initialized.
            if (!base.Populate(field,val))
            {
                return false;
            }

            try
            {
                // Matching is exact and case-sensitive, so "CLID" falls through with no assignment
                // and Populate still returns true.
                switch (field)
                {
                        // Document ID
                    case "contentid":
                        CommonFields.documentId = _retriever.FieldAsString;
                        break;

                        // APPTYP 
                    case "atyp":
                        CommonFields.appType = _retriever.FieldAsInt;
                        break;

                    // APPID
                    case "apid":
                        CommonFields.appId = _retriever.FieldAsInt;
                        break;

                     // CCN
                    case "ccn":
                        CommonFields.commcellNo = _retriever.FieldAsInt;
                        break;

                    // CLID
                    case "clid":
                        CommonFields.clientId = _retriever.FieldAsInt;
                        // The client name is looked up from the id just read, and the mapping is
                        // logged at level 3 regardless of the verbose setting.
                        CommonFields.clientName = ClientNameUtil.getClientName((uint)CommonFields.clientId);
                        CVInfoRetrievalModule.Recorder.debugLvl(3, "Client Mapping for clientid: [{0}] to client name: [{1}]",
                            CommonFields.clientId, CommonFields.clientName);
                        break;

                    // SZKB
                    case "szkb":
                            CommonFields.sizeKB = _retriever.FieldAsInt64;
                            break;

                    // Modified Date - Convert to long in Solr
                    case "mtm":
                        // DateTime.Parse gives Unspecified kind for text without an offset, and
                        // ToUniversalTime treats that as local time. Text ending in Z or an offset
                        // is parsed to local and converted back, so the Unix time keeps the same
                        // instant. Unparsable text throws FormatException, which the catch below
                        // handles, leaving modifiedTime unset.
                        DateTime mtmEpoch = DateTime.Parse(_retriever.FieldAsString).ToUniversalTime();
                        CommonFields.modifiedTime = Helpers.DateTimeToUnixTime(mtmEpoch);
                        break;

                    // JID
                    case "jid":
                        CommonFields.jobId = _retriever.FieldAsLong;
                        break;

                    // CI JID
                    case "cijid":
                        CommonFields.ciJobId = _retriever.FieldAsLong;
                        break;

                    // Backup time
                    case "bktm":
                        // Same conversion as mtm, written to backupTime.
                        DateTime bkEpoch = DateTime.Parse(_retriever.FieldAsString).ToUniversalTime();
                        CommonFields.backupTime = Helpers.DateTimeToUnixTime(bkEpoch);
                        break;

                    // AFILEID
                    case "afid":
                        CommonFields.aFileId = _retriever.FieldAsLong;
                        break;

                    // AFILEOFFSET
                    case "afof":
                        CommonFields.aFileOffset = _retriever.FieldAsLong;
                        break;

                    // AFILELENGTH
                    case "afln":
                        CommonFields.aFileLength = _retriever.FieldAsLong;
                        break;

                    // VAULTTRACKINGERROR
                    case "err":
                        CommonFields.pushError = _retriever.FieldAsString;
                        break;
            
                    // RANK
                    case "rank":
                        CommonFields.rank = _retriever.FieldAsDouble;
                        break;

                    // Body , Dynamic teaser
                    case "body":
                        CommonFields.dynTeaser = _retriever.FieldAsString;
                        break;

                    // URL
                    case "url":
                        {
                            string tempUrl = _retriever.FieldAsString;
                            string tempFolderPath = string.Empty;
                            // Use this method to extract the FilePath and FolderPath given a URL
                            Helpers.getPaths(ref tempUrl, ref tempFolderPath);
                            // getPaths receives the URL and an empty folder path by reference and
                            // overwrites both, so tempUrl now holds the file path rather than the
                            // URL. The folder path is copied unchanged to its HTML variant.
                            CommonFields.filePath = tempUrl;
                            CommonFields.folderPath = tempFolderPath;
                            CommonFields.folderPathHTML = tempFolderPath;
                        }
                        break;

                    // MIME Type
                    case "contenttype":
                        CommonFields.MIMEType = _retriever.FieldAsString;
                        break;

                    // Viewsourceurl
                    case "viewsourceurl":
                        CommonFields.viewsourceurl = _retriever.FieldAsString;
                        break;

                    // DocVector
                    case "docvector":
                        CommonFields.docVector = _retriever.FieldAsString;
                        break;

                    // Entity
                    case "cvex":
                        CommonFields.entity = _retriever.FieldAsString;
                        break;

                    // Conv : Subject
                    case "conv":
                        // Here conv fills the file name, while the email populator maps the same
                        // field to the subject. If both populators are fed the same pair, each
                        // keeps its own copy.
                        CommonFields.fileName = _retriever.FieldAsString;
                        CommonFields.fileNameHTML = CommonFields.fileName;
                        break;
                }
            }

            catch (Exception ex)
            {
                CVInfoRetrievalModule.Recorder.debugLvl(1, "During General Fields population, Exception:[{0}] occurred at:[{1}]",
                    ex.Message, ex.Source);
                CVInfoRetrievalModule.Recorder.debugLvl(5, "Exception StackTrace:[{0}]\nInnerException:[{1}]",
                    ex.StackTrace, ex.InnerException?.ToString());
            }
            // Returns true even after a caught exception, so a caller only learns of a base
            // rejection, never of a failed conversion. The affected member keeps its earlier
            // value.
            return true;
        }

        /// <summary>
        /// Populated field structure.
        /// </summary>
        public DM2ContentIndexingMsg.GResultItem CommonFields { get; set; }
    }
}
