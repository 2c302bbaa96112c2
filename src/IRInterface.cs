/*
 * Declares the contracts and enumerations shared by the search layer and holds no executable
 * logic. IQueryLayer is the broadest contract. It builds query strings through its Build* methods
 * and runs them through Execute, Export, the stream calls or the insert, update and delete calls.
 * Typed field access has two parts: an IFieldPopulator is given an IFieldRetrievalStrategy through
 * a write-only property, and the strategy takes raw text through its write-only FieldValue and
 * returns it through typed getters. ISearchResultsFactory turns one search container into lists of
 * results managers or proxies, and a proxy gets its manager and context through set-only
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using Pelvevel.InfoRetrieval.Search;
using DM2WebLib;

namespace Pelvevel.InfoRetrieval{
    /// <summary>
    /// Pull-style reader of search responses: each ReadNext yields one CVSearchResp, and failure
    /// detail is exposed as text through LastErrorMsg rather than as a return code.
    /// </summary>
    public interface CvSearchResponseStreamReader{
        DM2ContentIndexingMsg.CVSearchResp ReadNext();
        bool EndOfStream { get; }
        void Close();
        string LastErrorMsg { get; }

    }

    /// <summary>
    /// Extends the non-generic IEnumerator, so Current is typed object; the two string properties
    /// give the field name and value at the current position without a cast.
    /// </summary>
    public interface IFieldEnumerator : System.Collections.IEnumerator{
        string CurrentField {
            get;
        }

        string CurrentFieldVal {
            get;
        }
    }
        
    
    /// <summary>
    /// Populate reports success per field/value pair as a bool; retriever is write-only, so a
    /// strategy can be handed in but callers cannot read it back.
    /// </summary>
    public interface IFieldPopulator{
        bool Initialize();
        bool Populate(string field, string val);
        
        IFieldRetrievalStrategy retriever{set;}
       
    }

    /// <summary>
    /// Raw text goes in through the write-only FieldValue and comes out through the typed getters;
    /// IsInit exposes whether the strategy has been initialised.
    /// </summary>
    public interface IFieldRetrievalStrategy{
        
      
        int FieldAsInt{get;}

        string FieldAsString { get; }

        DateTime FieldAsDateTime { get; }

        double FieldAsDouble { get; }

        ulong FieldAsUlong { get; }

        long FieldAsLong { get; }

        /// <summary>
        /// Declared as long, like FieldAsLong, because Int64 and long are the same type.
        /// </summary>
        long FieldAsInt64 { get; }

        bool IsInit { get; }

        string FieldValue { set; }
       
    }

    /// <summary>
    /// Underlying values are implicit except for FTNot: FTOr is 0, FTAny 1, FTAnd 2, FTAndNot 3 and
    /// FTNotAny 4, then FTNot is set to 4 and FTNotAll follows at 5.
    /// </summary>
    [DataContract]
    public enum IRBooleanOperator
    {
        [EnumMember]
        FTOr,

        [EnumMember]
        FTAny,

        [EnumMember]
        FTAnd,

        [EnumMember]
        FTAndNot,

        [EnumMember]
        FTNotAny,

        /// <summary>
        /// Because FTNot and FTNotAny share the value 4, they compare equal, and a cast from 4
        /// cannot tell them apart.
        /// </summary>
        [EnumMember]
        FTNot = 4,

        [EnumMember]
        FTNotAll,
    };

    /// <summary>
    /// FTNone comes first, so it has the value 0 and is the default for an unassigned field of this
    /// type.
    /// </summary>
    [DataContract]
    public enum IRComparisonOperator
    {
        [EnumMember]
        FTNone,

        [EnumMember]
        FTEquals,

        [EnumMember]
        FTGreaterThan,

        [EnumMember]
        FTGreaterThanOrEquals,

        [EnumMember]
        FTLessThan,

        [EnumMember]
        FTLessThanOrEquals
    };

    [DataContract]
    public enum ResultsAccumulationMode
    {
        [EnumMember]
        Aggregate,

        [EnumMember]
        Stack,

        [EnumMember]
        Group,

        [EnumMember]
        linear,
    }

    [DataContract]
    public enum TraversalState{
        [EnumMember]
        started,

        [EnumMember]
        continueproc,
        
        [EnumMember]
        exhausted,

        [EnumMember]
        failed,

        [EnumMember]
        ignore,
    }

    [DataContract]
    public enum HAMode
    {
        [EnumMember]
        failover,

        [EnumMember]
        loadbalancing,
    };

    [DataContract]
    public enum TraversalStyle{
        [EnumMember]
        forwardSequential,

        [EnumMember]
        random,

        [EnumMember]
        backwardSequential,

    }

    [DataContract]
    public enum ValueDataType
    {
        [EnumMember]
        boolean,

        [EnumMember]
        integral,

        [EnumMember]
        precision,

        [EnumMember]
        literal,

        [EnumMember]
        datetime,

        /// <summary>
        /// The @ prefix lets the contextual keyword be used as an identifier; the member's name is
        /// scoped.
        /// </summary>
        [EnumMember]
        @scoped,
    }

    /// <summary>
    /// Only ExecuteSearch is marked as an operation, and it takes and returns object; the manager
    /// and context are pushed in through set-only properties, and output is read through Results.
    /// </summary>
    [ServiceContract]
    public interface ISearchResultsManagerProxy
    {
        [OperationContract]
        object ExecuteSearch(object searchCriteria);

        [DataMember]
        ISearchResultsManager ResultsMgr { set; }

        [DataMember]
        IRContextInfo Context { set; }

        [DataMember]
        IRResultCollection Results { get; }


        [DataMember]
        string Name { get; set; }

        [DataMember]
        string ID { get; set; }
    }

    /// <summary>
    /// Facets can be detached by ID, name or friendly name, and each call reports success as a
    /// bool; GetRefinedQuery hands the refined query back as object.
    /// </summary>
    [ServiceContract]
    public interface IIRQueryRefinementApplicator
    {
        [OperationContract]
        bool AttachFacet(IRQueryFacet facet);

        [OperationContract]
        bool DetachFacetByID(string facetID);

        [OperationContract]
        bool DetachFacetByName(string facet);

        [OperationContract]
        bool DetachFacetByFriendlyName(string facet);

        [OperationContract]
        bool ApplyQueryRefinement();

        [OperationContract]
        IRQueryRefinement GetIRQueryRefinement();

        [OperationContract]
        object GetRefinedQuery();
    }

    /// <summary>
    /// Facet lookup mirrors the detach methods of IIRQueryRefinementApplicator: by ID, name or
    /// friendly name, each returning a single IRResultFacet.
    /// </summary>
    [ServiceContract]
    public interface IIRResultXformRetriever
    {
        [OperationContract]
        bool PopulateFacets();

        [OperationContract]
        IRResultTransform GetResultTransform();

        [OperationContract]
        ICollection<IRResultFacet> GetFacets();

        [OperationContract]
        IRResultFacet GetFacetByID(string facetID);

        [OperationContract]
        IRResultFacet GetFacetByName(string facet);

        [OperationContract]
        IRResultFacet GetFacetByFriendlyName(string facet);
    }
    [DataContract]
    public enum OperationType
    {
        ADD,
        SET,
        REMOVE,
        SETADD
    }
    /// <summary>
    /// None comes first and so is the value 0 and the default.
    /// </summary>
    [DataContract]
    public enum OrderingStyle
    {
        [EnumMember]
        None,
        [EnumMember]
        Ascending,
        [EnumMember]
        Descending,
        [EnumMember]
        Randomize

    }
    [DataContract]
    public enum QueryOperator
    {
        AND,
        OR,
        NOT
    }

    /// <summary>
    /// DEFAULT is also the default argument of the nullPolicy parameter of
    /// BuildCollapseQueryFilter.
    /// </summary>
    public enum NullPolicy
    {
        DEFAULT,
        IGNORE,
        EXPAND,
        COLLAPSE
    }

    /// <summary>
    /// Passed to the CreateStream(StreamDecoratorTypes) overload of IQueryLayer;
    /// StreamExpressionTypes selects the other CreateStream overload.
    /// </summary>
    public enum StreamDecoratorTypes
    {
        ROLLUP,
        SELECT,
        GROUP,
        HAVING,
        MERGE,
        FETCH,
        INNER_JOIN,
        SORT,
        TOP,
        CVDIFF
    }

    public enum StreamExpressionTypes
    {
        SEARCH,
        FACET,
        GRAPH,
        STATS
    }

    public enum StreamPropertyType
    {
        FIELD,
        FIELD_LIST,
        VALUE,
        SORT_FIELD,
        FIELD_AS_SORT,
        STAT_FIELD,
        STAT_SORT_FIELD,
        STREAM,
        FIELD_LIST_ALIAS,
        REPLACE_VALUE
    }

    /// <summary>
    /// Type of the StreamingReturnType property on IQueryLayer.
    /// </summary>
    public enum StreamReturnType
    {
        RAW_STREAM,
        CVSEARCH_RESPONSE_READER
    }

    /// <summary>
    /// BuildStream and AddStream both return IStreamLayer, so calls can be chained before
    /// ExecuteStream, whose result is typed object.
    /// </summary>
    [ServiceContract]
    public interface IStreamLayer
    {
        IStreamLayer BuildStream(string name, object oValue);

        IStreamLayer AddStream(IStreamLayer sourceStream);

        object ExecuteStream();
    }

    [ServiceContract]
    public interface IQueryLayer
    {
        /// <summary>
        /// There are two Initialize overloads: this one takes the host list and reports success as
        /// a bool, and the other takes nothing and returns void.
        /// </summary>
        bool Initialize(List<HostInfo> hosts);
        
        // Query processing functions
        string BuildQuery(string fieldName, List<string> fieldValues, QueryOperator op, bool exactMatch = false, bool allowTermQuery = false);
        
        /// <summary>
        /// Unlike the list overload above, op is optional here and defaults to AND; exactMatch and
        /// allowTermQuery default to false in both overloads.
        /// </summary>
        string BuildQuery(string fieldName, string fieldValue, QueryOperator op = QueryOperator.AND, bool exactMatch = false, bool allowTermQuery = false);
        
        string BuildQuery(List<string> querySubStrings, QueryOperator op);
        
        string BuildQuery(string querySubString, QueryOperator op);
        
        string BuildQueryPrefix(string typeValue, List<string> prefixKeys, List<string> prefixValues);
        
        /// <summary>
        /// When omitted, both exclusivity flags default to false.
        /// </summary>
        String BuildRangeQuery(string fieldName, string startValue, string endValue, bool exclusiveStart=false, bool exclusiveEnd=false);
        
        void BuildQueryFilter(string qFilter);

        void BuildQueryFilter(string qFilter, string functionQuery);
        
        string BuildCollapseQueryFilter(String collapseFieldName, String collapseSortSpec, NullPolicy nullPolicy=NullPolicy.DEFAULT);

        string BuildUpdateQuery(string field, string value);
        
        string BuildUpdateQuery(List<string> values);
        string BuildFinalUpdateQuery(List<string> values);
        string BuildFinalDeleteQuery(IEnumerable<string> selectionCriteria);
        
        /// <summary>
        /// The two BuildAtomicUpdateQuery overloads for one field differ only in their last
        /// parameter: a bool append flag here, an OperationType value below.
        /// </summary>
        string BuildAtomicUpdateQuery(string field, string value, string matchQuery, bool append);
        
        string BuildAtomicUpdateQuery(string field, string value, string matchQuery, OperationType opType);

        string BuildFinalAtomicUpdateQuery(List<string> values);

        string BuildFinalUpdateQuery(string value);
        
        String BuildAtomicUpdateQuery(List<string> values, string query, bool softCommit, bool increaseTick);

        /// <summary>
        /// The longer overload adds an update condition and the field names used by the main query
        /// and the sub-query; both overloads take the soft-commit and tick flags.
        /// </summary>
        string BuildRecursiveUpdateQuery(List<string> values, string query, string subQuery,
          string updateCondition, string mainQueryFetchFieldName, string subQueryQFieldName,
        bool softCommit, bool incrementTicks);

        string BuildRecursiveUpdateQuery(List<string> values, string query, string subQuery, bool softCommit, bool incrementTicks);
        void AddFacet(string fieldName, object parameter);
        /// <summary>
        /// The AddFacet overloads take either a field with a parameter object, optionally with
        /// offset, count and an identity int, or a prebuilt FacetInfo.
        /// </summary>
        void AddFacet(databrowseMsg.FacetInfo facetInfo);
        
        void AddFacet(string fieldName, object parameter, int offset, int count);
        
        void AddFacet(string fieldName, object parameter, int offset, int count, int identity);
        
        void AddStats(databrowseMsg.StatsInfo statInfo);
        void RemoveStats(databrowseMsg.StatsInfo statInfo);
        
        //execute
        object Execute(DM2ContentIndexingMsg.SearchType type, string queryString, UInt32 pagesize, UInt64 offset);

        /// <summary>
        /// The overload taking a SearchType returns object, while this one returns the response
        /// message typed; paging uses a 32-bit page size and a 64-bit offset.
        /// </summary>
        DM2ContentIndexingMsg.CVSearchResp Execute(string queryString, UInt32 pagesize, UInt64 offset);   

        /// <summary>
        /// cacheQueryBuilder defaults to false and cacheKey to an empty string.
        /// </summary>
        string GetSearchUrl(string queryString,UInt32 pagesize, UInt64 offset,bool cacheQueryBuilder=false,string cacheKey="");

        DM2ContentIndexingMsg.CVSearchResp InsertDocuments(string insertString, IEnumerable<KeyValuePair<string, string>> extraParams);

        DM2ContentIndexingMsg.CVSearchResp SubmitTransaction(string insertString, IEnumerable<KeyValuePair<string, string>> extraParams);

        DM2ContentIndexingMsg.CVSearchResp UpdateDocuments(string updateString, IEnumerable<KeyValuePair<string, string>> extraParams);

        DM2ContentIndexingMsg.CVSearchResp DeleteDocuments(string query, IEnumerable<KeyValuePair<string, string>> extraParams);

        DM2ContentIndexingMsg.CVSearchResp DeleteDocumentsFromAllCores(string query, IEnumerable<KeyValuePair<string, string>> extraParams);

        DM2ContentIndexingMsg.CVSearchResp DeleteVersions(string query, IEnumerable<KeyValuePair<string, string>> extraParams);

        /// <summary>
        /// Of the three InsertDocuments overloads, two take extra key/value parameters (this one
        /// adds a handler type), and the third takes commit and version flags with a handler type.
        /// </summary>
        DM2ContentIndexingMsg.CVSearchResp InsertDocuments(string selectionQuery, IEnumerable<KeyValuePair<string, string>> extraParams, int handlerType);
        DM2ContentIndexingMsg.CVSearchResp InsertDocuments(string insertString, bool commit, bool addVersion, int handlerType);        

        DM2ContentIndexingMsg.CVSearchResp Commit();

        /// <summary>
        /// This DeleteDocuments overload returns an int rather than a response message.
        /// </summary>
        int DeleteDocuments(string query, int handlerType);        

        bool DeleteCore(string coreName, bool deleteIndex, bool deleteDataDirectory);

        // Utility methods
        void RemoveFacet(string field);

        string  GetDefaultSolrFieldName(string fieldName);

        //Graph Query    
        bool AddGraphQueryParameter(string fromField, string toField, string matchQuery, bool returnRoot);

        bool AddGraphQueryParameter(string fromField, string toField, string matchQuery, bool returnRoot, int maxDepth);

        /// <summary>
        /// Each successive AddGraphQueryParameter overload adds parameters: first maxDepth, then a
        /// traversal filter and a parameter-reference flag.
        /// </summary>
        bool AddGraphQueryParameter(string fromField, string toField, string matchQuery, bool returnRoot, int maxDepth, string traversalFilter,bool useParameterReference);
        // for simple query based on filters and parameters 


        string BuildPostQueryFilter(string field, List<string> values, QueryOperator op);

        string BuildPostQueryFilter(string queryString);

        String BuildQueryForFacetField(string fieldName, List<databrowseMsg.StringParameter> paramVals, QueryOperator op);

        string ProcessStringParameterPhrase(string fieldValue);

        //Streaming Related
        StreamReturnType StreamingReturnType { get; set; }

        void setFacetDefaultMethods(Dictionary<string,string> defaultFacetMethods);

        bool EnableSynonymSearch { get; set; }
        bool EnableSimilaritySearch { get; set;}
        bool EnableLemmatization { get; set; }
        bool EnableHighlighting { get; set;}
        bool EnableSpellCheck { get; set; }
        bool EnableFacetQuery { get; set;}
        bool EnableDefaultFacets { get; set;}
        bool IsNonWindowsSystem { get; set; }
        bool CacheSolrFilters { get; set; }

        int QueryLogLevel { get; set;}
        /// <summary>
        /// list of fieldnames which got already used as facet argument in facet query.
        /// </summary>
        List<string> DisableFilterQueryForFacetList { get; set; }
        int SamplingRate { get; set; }

        int SortStyle { get;set; }
        
        int QueryTimeoutInMS { get; set; }
        
        List<string> Languages { get; set; }
        
        Dictionary<string, int> SortFields {get; set;}

        /// <summary>
        /// ExtendedSearchParameters and PrimaryKeys are get-only, so callers cannot assign a new
        /// collection to them.
        /// </summary>
        Dictionary<string, List<string>> ExtendedSearchParameters { get; }

        List<string> Fields { get; set; }

        Dictionary<string, string> GroupingParameter { get; set; }

        List<string> PrimaryKeys { get; }

        List<string> CustomFieldName { get; set; }

        Dictionary<string, string> GetIndexingNameValues(DM2ContentIndexingMsg.GResultItem item);

        /// <summary>
        /// Export returns a Stream for a query, page size, offset and export input; ExportStream
        /// returns a Stream starting from an IStreamLayer instead.
        /// </summary>
        System.IO.Stream Export(string queryString,UInt32 pageSize,UInt64 offset,ExportResultsInput expInput);

        bool ReturnOnlyDynamicProps { get; set; }
        CVInfoRetrievalService.DataContract.SchemaInfo GetSchema();

        CVInfoRetrievalService.DataContract.ConfigInfo GetSolrConfig();
        
        CVInfoRetrievalService.DataContract.SchemaOperationResponse EditSchema(CVInfoRetrievalService.DataContract.SchemaRequestWrapper schemarequest);
        
        CVInfoRetrievalService.DataContract.SchemaOperationResponse EditConfig(CVInfoRetrievalService.DataContract.ConfigRequestWrapper configrequest);
        
        IStreamLayer CreateStream(StreamExpressionTypes type);

        IStreamLayer CreateStream(StreamDecoratorTypes type);

        System.IO.Stream ExportStream(IStreamLayer stream, ExportResultsInput expInput);

        IStreamLayer GetStream(string queryString);

        /// <summary>
        /// diameter defaults to 0 and geoFilter to true; BuildLocationQuery takes the same defaults
        /// but returns a string.
        /// </summary>
        void SetLocationParameters(string field, string lat, string lon, int diameter = 0, bool geoFilter = true);

        string BuildLocationQuery(string field, string lat, string lon, int diameter = 0, bool geofilter = true);

        string BuildLocationRangeQuery(string field, string minLat, string maxLat, string minLon, string maxLon);

        /// <summary>
        /// extraParams is keyed by the ImportIndexParams enum with object values, while
        /// updateProperties uses string pairs.
        /// </summary>
        DM2ContentIndexingMsg.CVImportIndexResp ImportIndex(string queryString, IEnumerable<KeyValuePair<string, string>> updateProperties, IEnumerable<KeyValuePair<Pelvevel.InfoRetrieval.Constants.ImportIndexParams, object>> extraParams);

        /// <summary>
        /// Lets one IQueryLayer refer to another IQueryLayer.
        /// </summary>
        IQueryLayer SourceQueryLayer { get; set; }

        string BuildFinalQueryWithFilters(string queryString);
        
        string BuildGraphQueryParameter(string fromfield, string toField, string matchQuery, bool returnRoot, string traversalFilter);
           
        bool GetSchemaUsingLuke { get; set; }
        bool IsPartialResultsAllowd { get; set; }
        void Initialize();
        bool EnableJSONFacets { get; set; }

         EvDebugDM2Wrapper QueryLogger { get; set; }
    }

    /// <summary>
    /// The lifecycle is expressed as InitializeSearchResultsManager, ExecuteSearch and
    /// DeInitializeSearchResultsManager; error detail is exposed through LastErrorCode and
    /// LastErrorMessage alongside the bool results.
    /// </summary>
    [ServiceContract]
    public interface ISearchResultsManager
    {
        [OperationContract]
        bool InitializeSearchResultsManager(IRContextInfo context);

        [OperationContract]
        IRResultCollection ExecuteSearch(IRSearchCriteria criteria);

        [OperationContract]
        bool DeInitializeSearchResultsManager();

        /// <summary>
        /// Paging position is held as an unsigned 64-bit page number plus an unsigned 64-bit
        /// offset.
        /// </summary>
        [DataMember]
        ulong CurrentPage { get; set; }

        [DataMember]
        ulong CurrentOffset { get; set; }

        [DataMember]
        IRContextInfo Context { get; set; }

        [DataMember]
        string Name { get; set; }

        [DataMember]
        string ID { get; set; }

        [DataMember]
        int LastErrorCode { get; set; }

        [DataMember]
        string LastErrorMessage { get; set; }
    }

    /// <summary>
    /// Both calls take one IRSearchContainer and return a list, so one container can yield several
    /// managers or proxies.
    /// </summary>
    [ServiceContract]
    public interface ISearchResultsFactory
    {
        
        [OperationContract]
        List<ISearchResultsManager> GetSearchResultsManager(IRSearchContainer criteriaBox);

        [OperationContract]
        List<ISearchResultsManagerProxy> GetSearchResultsManagerProxy(IRSearchContainer criteriaBox);
    }

}
