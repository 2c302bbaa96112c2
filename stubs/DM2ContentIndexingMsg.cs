/*
 * Stand-in for the maker's DM2ContentIndexingMsg message classes, which no registry serves. Each
 * class holds only the fields that src/ reads or writes.
 */
using System.Collections.Generic;

namespace DM2ContentIndexingMsg
{
    public enum SearchType
    {
    }

    public class CVSearchResp
    {
        public GResultItems searchResult;
        public GProcessingInfo proccessingInfo;
        public QueryResultsContextList federatedTraversalContext;
    }

    public class ResponsePerEngine
    {
        public GResultItems resultItems;
        public GProcessingInfo proccessingInfo;
    }

    public class GResultItems
    {
        public List<GResultItem> resultItem;
    }

    public class GResultItem
    {
        public string documentId;
        public int appType;
        public int appId;
        public int commcellNo;
        public int clientId;
        public string clientName;
        public long sizeKB;
        public long modifiedTime;
        public long jobId;
        public long ciJobId;
        public long backupTime;
        public long aFileId;
        public long aFileOffset;
        public long aFileLength;
        public string pushError;
        public double rank;
        public string dynTeaser;
        public string filePath;
        public string folderPath;
        public string folderPathHTML;
        public string MIMEType;
        public string viewsourceurl;
        public string docVector;
        public string entity;
        public string fileName;
        public string fileNameHTML;
        public GAppSpecificResult appSpecific;
        public GTags tags;
        public GSecurity security;
    }

    public class GAppSpecificResult
    {
        public GEMailResult eMail;
    }

    public class GEMailResult
    {
        public string specialFlag;
        public string mailBox;
        public string subject;
        public string subjectHTML;
        public string links;
        public string linkOwners;
        public string attachedTo;
        public string attachments;
        public string to;
        public string from;
        public string cc;
        public string bcc;
        public string smtpTo;
        public string smtpFrom;
        public string smtpCC;
        public string smtpBCC;
        public string attachmentName;
        public int messageFlags;
        public string header;
    }

    public class GTags
    {
        public List<GTag> tag;
    }

    public class GTag
    {
        public string userId;
        public string id;
    }

    public class GProcessingInfo
    {
    }

    public class GSecurity
    {
    }

    public class QueryResultsContextList
    {
        public List<QueryResultsContext> traversalContextList;
    }

    public class QueryResultsContext
    {
    }

    public class CVImportIndexResp
    {
    }
}
