
/*
 * Process-wide settable limits for stream reading; both int properties stay zero until assigned,
 * and nothing here checks their range.
 */
using CVInfoRetrievalService.DataContract;

namespace Pelvevel.InfoRetrieval{
    public static class ConfigParams{
        public static class StreamReader{
            public static int MaxResponseInMemory {
                get;set;}

            public static int MaxDocumentsPerResponse {
                get;set;}
        }
            
        
    }

}
