using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Collections;
using Pelvevel.InfoRetrieval.Search.Utils;
using Pelvevel.InfoRetrieval.Utils;

namespace Pelvevel.InfoRetrieval
{
    [DataContract]
    public class IRSearchContainer
    {
        //Identifier for the search that was performed
        protected string id;

        // Simple identifier giving a name for the search performed
        protected string name;

        //Describes various processing to be used for a query process in the search engine
        protected QueryProcessingInfo processingInfo;

        //When this object is marked as true i.e. if all IRContextInfo objects within have the Processing info replaced
        //by the Processing Info object in this class
        protected bool bIsCommonProcessingInfo;

        //The following element instructs the search layer on how to modify the query being send
        protected IRQueryRefinement queryModifications;

        public IRSearchContainer()
        {
            ID = System.Guid.NewGuid().ToString();
            ContextSet = new List<IRContextInfo>();
            bIsCommonProcessingInfo = true;
        }

        #region Information
        [DataMember]
        public string ID
        {
            get
            {
               return id;
            }
            set
            {
                id = value;
                if (!string.IsNullOrEmpty(id))
                {
                    if (Criteria != null)
                        Criteria.Identifier = id;
                }
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                if (!string.IsNullOrEmpty(name))
                {
                    if (Criteria != null)
                        Criteria.Name = name;
                }
            }
        }
        #endregion
        #region Search Criteria
        [DataMember]
        public IRSearchCriteria Criteria { get; set; }

        [DataMember]
        public List<IRContextInfo> ContextSet { get; set; }

        [DataMember]
        public QueryProcessingInfo ProcessingInfo
        {
            get
            {
                return processingInfo;
            }
            set
            {
                processingInfo = value;
                SetProcessingInfo();
            }
        }


        [DataMember]
        public IRQueryRefinement QueryModifications
        {
            get
            {
                return queryModifications;
            }
            set
            {
                queryModifications = value;
                if (bIsCommonProcessingInfo)
                {
                    SetQueryRefinementInfo();
                }
            }
        }

        [DataMember]
        public string AggregationModel { get; set; }

        protected void SetProcessingInfo()
        {
            if (bIsCommonProcessingInfo && processingInfo != null)
            {
                if (ContextSet != null && ContextSet.Count > 0)
                {
                    foreach (IRContextInfo ctx in ContextSet)
                    {
                        if (ctx != null)
                        {
                            ctx.ProcessingInfo = processingInfo;
                        }
                    }
                }
            }
        }

        protected void SetQueryRefinementInfo()
        {
            if (bIsCommonProcessingInfo && queryModifications != null)
            {
                if (ContextSet != null && ContextSet.Count > 0)
                {
                    queryModifications.EngineID = string.Empty;
                    foreach (IRContextInfo ctx in ContextSet)
                    {
                        if (ctx != null)
                        {
                            ctx.QueryModifications = new IRQueryRefinement(queryModifications);
                            ctx.QueryModifications.EngineID = ctx.Identifier;
                        }
                    }
                }
            }
        }

        [DataMember]
        public bool EnableCommonProcessingInfo
        {
            get
            {
                return bIsCommonProcessingInfo;
            }
            set
            {
                bIsCommonProcessingInfo = value;
                SetProcessingInfo();
                SetQueryRefinementInfo();
            }
        }

        // Allows to add IRContextInfo objects into a container
        // Boolean return value indicates if IRContextInfo was successfully added to the container
        public bool AddSearchContext(IRContextInfo context)
        {
            bool rv = false;
            if(context == null || ContextSet == null)
            {
                return rv;
            }
            try
            {
                if(bIsCommonProcessingInfo && processingInfo != null)
                {
                    context.ProcessingInfo = processingInfo;
                }

                ContextSet.Add(context);
                rv = true;
            }
            catch
            {
            }
            return rv;
        }

        #endregion
    }

    [DataContract]
    public class IRSearchCriteria
    {
        private string _keyword;


        // Dictionary that holds information about the Binding between 'CriteriaGroupBinder-Name' vs 'IRFilterCriteriaGroup'
        // It can be used to determine the relationship between CriteriaGroupBinder list and IRFilterCriteriaGroup list
        // i.e. which IRFilterCriteriaGroup in the IRFilterCriteriaGroup list has to be binded to which CriteriaGroupBinder
        // in CriteriaGroupBinder list so that we can consume the CriteriaGroupBinder as a group
        [DataMember]
        protected Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> contentFilterCriteriaBinding;

        // Dictionary that holds information about the Binding between 'CriteriaGroupBinder-Name' vs 'IRFilterCriteriaGroup'
        // It can be used to determine the relationship between CriteriaGroupBinder list and IRFilterCriteriaGroup list
        // i.e. which IRFilterCriteriaGroup in the IRFilterCriteriaGroup list has to be binded to which CriteriaGroupBinder
        // in CriteriaGroupBinder list so that we can consume the CriteriaGroupBinder as a group
        [DataMember]
        protected Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> securityFilterBinding;


        public IRSearchCriteria()
        {
            securityFilterBinding = new Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>>(new CriteriaGroupBinderComparer());
            contentFilterCriteriaBinding = new Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>>(new CriteriaGroupBinderComparer());
            KeywordSearchFilterBindOperator = IRBooleanOperator.FTAnd;
            IntraSecurityBindingOperator = IRBooleanOperator.FTOr;
            SecurityBindingOperator = IRBooleanOperator.FTAnd;
            keyword = string.Empty;
            Identifier = System.Guid.NewGuid().ToString();
        }

        //Copy Constructor
        public IRSearchCriteria(IRSearchCriteria searchCriteria)
        {
            if (searchCriteria != null)
            {
                securityFilterBinding = new Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>>(
                    searchCriteria.securityFilterBinding, new CriteriaGroupBinderComparer());
                SecurityBindingOperator = searchCriteria.SecurityBindingOperator;
                KeywordSearchFilterBindOperator = searchCriteria.KeywordSearchFilterBindOperator;
                keyword = searchCriteria.keyword;
                IntraSecurityBindingOperator = searchCriteria.IntraSecurityBindingOperator;
                Identifier = searchCriteria.Identifier;
                contentID = searchCriteria.contentID;
                contentFilterCriteriaBinding = new Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>>(
                    searchCriteria.contentFilterCriteriaBinding, new CriteriaGroupBinderComparer());
                Name = searchCriteria.Name;
            }
        }

        #region Content
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string keyword
        {
            get
            {
                return _keyword;
            }
            set
            {
                _keyword = value;

                if (!string.IsNullOrWhiteSpace(_keyword))
                {
                    _keyword = _keyword.TrimStart('\'');
                    _keyword = _keyword.TrimEnd('\'');
                }
            }
        }


        [DataMember]
        public string contentID { get; set; }

        // Describes how the Keyword has to be bound to other Content IRFilterCriteriaGroup elements
        // Default Value = FTAnd i.e Full Text Search criteria has to be 'AND-ed' with other Content Criteria
        [DataMember]
        public IRBooleanOperator KeywordSearchFilterBindOperator { get; set; }


        // Dictionary that holds information about the Binding between 'CriteriaGroupBinder-Name' vs 'IRFilterCriteriaGroup'
        // It can be used to determine the relationship between CriteriaGroupBinder list and IRFilterCriteriaGroup list
        // i.e. which IRFilterCriteriaGroup in the IRFilterCriteriaGroup list has to be binded to which CriteriaGroupBinder
        // in CriteriaGroupBinder list so that we can consume the CriteriaGroupBinder as a group
        public IDictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> ContentFilterCriteriaBinding
        {
            get
            {
                return contentFilterCriteriaBinding;
            }
        }

        public bool AddContentFilterBinding(CriteriaGroupBinder critGrpBinder, ICollection<IRFilterCriteriaGroup> critGps)
        {
            return SearchCriteriaHelper.AddCriteriaBinding(critGrpBinder, critGps, contentFilterCriteriaBinding);
        }

        public ICollection<IRFilterCriteriaGroup> GetContentCriteriaGroupList(CriteriaGroupBinder binder)
        {
            return SearchCriteriaHelper.GetCriteriaGroupList(binder, contentFilterCriteriaBinding);
        }

        public bool GetBinderCriteriaPairForContent(string binderName, out KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> result)
        {
            return SearchCriteriaHelper.GetBinderCriteriaGroupPair(binderName, contentFilterCriteriaBinding, out result);
        }

        public bool CheckContentCriteriaGroupBinder(string binderName)
        {
            return ContentFilterCriteriaBinding != null && contentFilterCriteriaBinding.ContainsKey(new CriteriaGroupBinder(binderName));
        }
        #endregion Content
        #region securityCriteria

        // Boolean Expression that dictates how Security Components should be bound together. The latter half of the binding expression
        // is represented by the 'IntraSecurityBindingOperator'
        /*
         * // ----------------------------- For Example -----------------------------
         * // SecurityComponent Strings are represented in :-  AllSecurity.__keyword__binderName1._type_=foo1:OR:type_=foo2__binderName2._private_=false__
         * // 'SecurityBindingOperator' = FTAnd;
         * // 'IntraSecurityBindingOperator' = FTOr;
         * // Binder1 = (type_ = foo1 : IntraSecurityBindOperator : type_ = foo2)
         * // Binder2 = (_private_ = false)
         * // ----------------------------- End Of Example -----------------------------  (Binder1 : Binder2) ---->   Group1
         * 
         * // ----------------------------- For Example -----------------------------
         * // SecurityComponent Strings are represented in :-  AllSecurity.__keyword__binderName1._type_=foo1:FTAnd:type_=foo2__binderName2._private_=false__
         * // 'SecurityBindingOperator' = FTAnd;
         * // 'IntraSecurityBindingOperator' = FTAnd;
         * // Binder1 = (type_ = foo1 : IntraSecurityBindOperator : type_ = foo2)
         * // Binder2 = (_private_ = false)
         * // ----------------------------- End Of Example -----------------------------  (Binder1 : Binder2) ---->   Group1
         */
        [DataMember]
        public IRBooleanOperator SecurityBindingOperator { get; set; }

        // Refer to documentation above on what this is
        [DataMember]
        public IRBooleanOperator IntraSecurityBindingOperator { get; set; }

        // Dictionary that holds information about the Binding between 'CriteriaGroupBinder-Name' vs 'IRFilterCriteriaGroup'
        // It can be used to determine the relationship between CriteriaGroupBinder list and IRFilterCriteriaGroup list
        // i.e. which IRFilterCriteriaGroup in the IRFilterCriteriaGroup list has to be binded to which CriteriaGroupBinder
        // in CriteriaGroupBinder list so that we can consume the CriteriaGroupBinder as a group
        public Dictionary<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> SecurityFilterBinding
        {
            get
            {
                return securityFilterBinding;
            }
        }

        public bool AddSecurityFilterBinding(CriteriaGroupBinder critGrpBinder, ICollection<IRFilterCriteriaGroup> critGps)
        {
            return SearchCriteriaHelper.AddCriteriaBinding(critGrpBinder, critGps, securityFilterBinding);
        }

        public ICollection<IRFilterCriteriaGroup> GetSecurityCriteriaGroupList(CriteriaGroupBinder binder)
        {
            return SearchCriteriaHelper.GetCriteriaGroupList(binder, securityFilterBinding);
        }

        public bool GetBinderCriteriaPairForSecurity(string binderName, out KeyValuePair<CriteriaGroupBinder, HashSet<IRFilterCriteriaGroup>> result)
        {
            return SearchCriteriaHelper.GetBinderCriteriaGroupPair(binderName, securityFilterBinding, out result);
        }

        public bool CheckSecurityCriteriaGroupBinder(string binderName)
        {
            return securityFilterBinding != null && securityFilterBinding.ContainsKey(new CriteriaGroupBinder(binderName));
        }

        #endregion securityCriteria

    }


    /// <summary>
    /// Binder Group that Enable Binding of IRFilterCriteriaGroup Criteria
    /// </summary>
    [DataContract]
    public class CriteriaGroupBinder
    {
        protected string id;
        protected string name;
        protected string groupName;

        // Boolean Expression that dictates how Group Components should be bound together i.e. how the components pointed by the
        // applicable CriteriaGroupBinder should be bound together 
        // SupplementaryGroupBinder 'supplementaryCriteria' will be bound by this IRBooleanOper
        // 
        // -----------------------For Example -----------------------------
        // Security Binder Group1 = (Binder1 : Binder2) 
        // Security Binder Group2 = (Binder3)
        // Criteria = G1{B1:B2} : SecurityBindingOperator : G2{B3}
        // Suppose 'SecurityBindingOperator' = FTAnd;
        // --------------------------- End Of Example -----------------------------
        [DataMember]
        public IRBooleanOperator GroupsBindingOperator { get; set; }

        // Boolean Expression that dictates the supplementaryGroup from the 'supplementaryCriteria' should be bound together
        // SupplementaryGroupBinder 'supplementaryCriteria' will be bound by this IRBooleanOperator
        // 
        // For Example :-
        // 'SupplementaryGroupBindingOperator' = FTAnd;
        // GroupName = 'G1'
        // supplementaryGroup1{B1}    -----------
        // supplementaryGroup2{B2}    -----------
        // supplementaryGroup3{B3}    -----------
        // G1(
        //   ((B1) : SupplementaryGroupBindingOperator : (B2)) 
        //   || 
        //   (B3))
        [DataMember]
        public IRBooleanOperator SupplementaryGroupBindingOperator { get; set; }

        // Boolean Expression that dictates what operator should be used to bind the Supplementary Groups
        // For Example :-
        // 'SupplementaryGroupBoolOperator' = IRBooleanOperator.FTOr;
        // 'supplementaryCriteria' = [G1,G2,G3]
        // Processing Expression -> (SCG1 OR SCG2 OR SCG3)
        [DataMember]
        public IRBooleanOperator SupplementaryGroupBoolOperator { get; set; }

        // List of IRFilterCriteriaGroup that has a belongingness to the 'SupplementaryGroupBindingOperator'
        [DataMember]
        protected HashSet<IRFilterCriteriaGroup> supplementaryCriteria;

        #region Functionality

        public CriteriaGroupBinder(CriteriaGroupBinder binder)
        {
            if (binder != null)
            {
                GroupName = binder.GroupName;
                supplementaryCriteria = new HashSet<IRFilterCriteriaGroup>(binder.supplementaryCriteria, new CriteriaGroupComparer());
                GroupsBindingOperator = binder.GroupsBindingOperator;
                SupplementaryGroupBindingOperator = binder.SupplementaryGroupBindingOperator;
                ID = binder.ID;
                Name = binder.Name;
                SupplementaryGroupBoolOperator = binder.SupplementaryGroupBoolOperator;
            }
        }
        public CriteriaGroupBinder(string gpName)
        {
            supplementaryCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
            if (string.IsNullOrEmpty(gpName))
                new Exception("Null/Empty GroupName used for CriteriaGroupBinder");

            GroupName = gpName;

            ID = string.Empty;
            Name = string.Empty;
        }

        #endregion Functionality

        #region Information

        [DataMember]
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    id = value;
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    name = value;
            }
        }

        [DataMember]
        public string GroupName
        {
            get
            {
                return groupName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new System.Exception("Null/Empty GroupName used for CriteriaGroupBinder");
                else
                    groupName = value;
            }
        }
        #endregion INFO

        #region Logic

        public ICollection<IRFilterCriteriaGroup> SupplementaryCriteria
        {
            get
            {
                return supplementaryCriteria;
            }
        }

        public bool AddSupplementaryCriteria(IRFilterCriteriaGroup suppCrit)
        {
            bool rv = false;
            if (suppCrit != null)
            {
                if (supplementaryCriteria == null)
                {
                    supplementaryCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
                }
                rv = supplementaryCriteria.Add(suppCrit);
            }
            return rv;
        }

        public override int GetHashCode()
        {
            return (GroupName + ID + Name).GetHashCode();
        }

        #endregion Logic
    }


    [DataContract]
    public class IRContextInfo
    {
        //Enum describing the type of search operation being performed
        [DataContract]
        public enum SearchType
        {
            [EnumMember]
            keyword = 0,
            [EnumMember]
            document = 1,
            [EnumMember]
            compound = 2,
            [EnumMember]
            rawQuery = 3,
            [EnumMember]
            simulateQuerying = 4,
            [EnumMember]
            rawQueryWithNoSecurity = 5
        };

        //If multiple hosts, this container holds the list of hosts that will be contacted.
        protected List<HostInfo> queryHosts;

        //If the host list holds one or more objects then the top most element is considered.
        //This represents the Namenode information.
        protected HostInfo administrativeHost;

        public IRContextInfo()
        {
            HostsList = new List<HostInfo>();
            ProcessingInfo = new QueryProcessingInfo();
            TraversalContext = new QueryResultsContext();
            IRSearchType = SearchType.compound;
            Identifier = System.Guid.NewGuid().ToString();
            Name = string.Empty;
            ClientName = string.Empty;
            ClientID = -1;
        }

        public IRContextInfo(SearchType searchStyle) : this()
        {
            IRSearchType = searchStyle;
            RawQueryBindingOperator = IRBooleanOperator.FTAnd;
        }

        public IRContextInfo(IRContextInfo refContext)
        {
            if (refContext != null)
            {
                if (refContext.HostsList != null)
                {
                    List<HostInfo> hosts = new List<HostInfo>();
                    foreach (HostInfo h in refContext.HostsList)
                    {
                        if (h != null)
                        {
                            hosts.Add(new HostInfo(h));
                        }
                    }
                    HostsList = hosts;
                }
                ProcessingInfo = new QueryProcessingInfo(refContext.ProcessingInfo);
                TraversalContext = new QueryResultsContext(refContext.TraversalContext);
                IRSearchType = refContext.IRSearchType;
                ClientID = refContext.ClientID;
                ClientName = refContext.ClientName;
                Identifier = string.Empty;
                if (!string.IsNullOrEmpty(refContext.Identifier))
                {
                    Identifier = refContext.Identifier;
                }
                Name = string.Empty;
                if (!string.IsNullOrEmpty(refContext.Name))
                {
                    Name = refContext.Name;
                }
                if (!string.IsNullOrEmpty(refContext.HostType))
                {
                    HostType = refContext.HostType;
                }
                RawQueryBindingOperator = refContext.RawQueryBindingOperator;
                RawQuery = refContext.RawQuery;
                AccessInfo = refContext.AccessInfo;
                QueryModifications = refContext.QueryModifications;
                EngineID = refContext.EngineID;
            }
        }

        [DataMember]
        public QueryProcessingInfo ProcessingInfo { get; set; }


        [DataMember]
        public SearchType IRSearchType { get; set; }


        public void AddQueryHost(HostInfo queryHost)
        {
            if (queryHosts == null)
            {
                queryHosts = new List<HostInfo>();
            }

            if (queryHost != null)
            {
                if (!string.IsNullOrEmpty(queryHost.Host) || !string.IsNullOrEmpty(queryHost.URL))
                {
                    queryHosts.Add(queryHost);
                    if (queryHosts.Count >= 1)
                    {
                        administrativeHost = queryHosts[0];
                    }
                }
            }
        }

        [DataMember]
        public List<HostInfo> HostsList
        {
            get
            {
                return queryHosts;
            }
            set
            {
                queryHosts = value;
                if (queryHosts != null && queryHosts.Count >= 1)
                {
                    administrativeHost = queryHosts[0];
                }
            }
        }

        // Object that keeps the manager informed of the number of items that has been obtained from each shard for scalibility purposes
        [DataMember]
        public QueryResultsContext TraversalContext { get; set; }


        // Object that helps us alter the query being sent into the search layer.
        [DataMember]
        public IRQueryRefinement QueryModifications { get; set; }

        [DataMember]
        public HostInfo AdministrativeHost
        {
            get
            {
                return administrativeHost;
            }
            set
            {
                administrativeHost = value;
            }
        }

        [DataMember]
        public string RawQuery { get; set; }

        [DataMember]
        public IRBooleanOperator RawQueryBindingOperator { get; set; }

        [DataMember]
        public string HostType { get; set; }

        [DataMember]
        public int ClientID { get; set; }

        [DataMember]
        public string ClientName { get; set; }

        [DataMember]
        public Credentials AccessInfo { get; set; }

        [DataMember]
        public string EngineID { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class FilterGroupToFieldsMap
    {
        //This map contains a mapping of which filter group has binded to which field
        private Dictionary<string, HashSet<string>> map;

        [DataMember]
        public Dictionary<string, HashSet<string>> Map
        {
            get
            {
                return map;
            }
        }

        public void UpdateDictionary(string groupName, string fieldName)
        {
            if (string.IsNullOrEmpty(groupName) || string.IsNullOrEmpty(fieldName))
            {
                return;
            }
            HashSet<string> valueList = null;
            if (map == null)
            {
                map = new Dictionary<string, HashSet<string>>();
            }
            if (map.TryGetValue(groupName, out valueList))
            {
                if (valueList != null)
                {
                    valueList.Add(fieldName);
                }
            }
            else
            {
                valueList = new HashSet<string>();
                valueList.Add(fieldName);
                map.Add(groupName, valueList);
            }
        }
    }
}
