/*
 * Defines the serializable request and response shapes used by the search service. A query filter
 * is an IRFilterCriteriaGroup. It is built through a name constructor, gathers one
 * ValueOperatorSet per field in a case-insensitive map plus a set of nested groups, and its
 * setters and add methods quietly ignore empty input. QueryProcessingInfo carries paging settings
 * and a QueryResultsContext, and both have copy constructors, so the context returned with one
 * page can seed the next query. IRResultCollection and IRResultAggregate build their nested
 * response objects up front. The remaining classes are plain property bags for items, security
 * details and tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search.Utils;
using System.Runtime.Serialization;


namespace Pelvevel.InfoRetrieval
{

    /// <summary>
    /// A filter-criteria group is a unit in a query, it includes 1. grouping-constraints
    /// i.e. value comparisons on specified fields, 2. meta-grouping-constraints that describe the
    /// criteria to apply to this group itself independent of other groups. For example, the PhysicalFileID
    /// value in a group that contains a FilePath constraint component is used to group or eliminate
    /// duplicates in a result-set, based on the values of this field(i.e. PhFileID). Multiple groups in a query(FilterCriteria-Groups are attached to the iterator query-type),
    /// constitute a group-set, and inter-group constraints could specify a boolean relationship between the groups.
    /// The importance of modeling this filter-criteria edifice as shown i.e. a group of criteria-groups each with simpler value-comparisons
    /// is that one could model an extremly complex hierarchy-tree as a group-set of simpler SQL groups(that queries multiple tables),
    /// and inter-group relationships. 
    /// </summary>
    [DataContract]
    public class IRFilterCriteriaGroup
    {
        /// <summary>
        /// Written only through the GroupingName setter, which drops null and empty values, so this
        /// field is null until a non-empty name is first assigned.
        /// </summary>
        protected string groupingName;
        /// <summary>
        /// Backing field for ID. Initialize leaves it null, so the name constructors fill it
        /// themselves and the copy constructor takes it from the source.
        /// </summary>
        protected string id;
        protected Dictionary<string, ValueOperatorSet> fieldValueMap; // Key is a field-value, example ENTITY_ID, Value is a value-operator-set
        /// <summary>
        /// Nested groups, kept in a HashSet whose duplicate test is CriteriaGroupComparer. It can
        /// be null on an instance built by DataContractSerializer, which does not run constructors,
        /// and that is why the add methods and the AuxCriteria getter create it on demand.
        /// </summary>
        protected HashSet<IRFilterCriteriaGroup> auxCriteria;
        /// <summary>
        /// Copies a group field by field without calling Initialize. With a null argument every
        /// field stays null, so the result has no map and no nested set until the add methods
        /// create them. A non-null argument must have both collections set, because HashSet and
        /// ToDictionary throw on a null source. The copy is shallow: the new set and map hold the
        /// same IRFilterCriteriaGroup and ValueOperatorSet instances as the source.
        /// </summary>
        public IRFilterCriteriaGroup(IRFilterCriteriaGroup critGroup)
        {
            if (critGroup != null)
            {
                // A new set with a fresh comparer, so adding to the copy does not change the
                // source's set, although the nested groups themselves are shared.
                this.auxCriteria = new HashSet<IRFilterCriteriaGroup>(critGroup.auxCriteria, new CriteriaGroupComparer());
                // Only Operation, ID, GroupingName and the two collections are carried over.
                // IntraGroupBooleanOperator, AuxBindingBooleanOperator and AuxSetBooleanOperator
                // keep their enum defaults in the copy.
                this.Operation = critGroup.Operation;
                // Both values go through the filtering setters, so a null or empty ID or name on
                // the source leaves the copy's field null.
                this.ID = critGroup.ID;
                this.GroupingName = critGroup.GroupingName;

                // Rebuilt with the same case-insensitive comparer so lookups behave as they did on
                // the source. For example, keys "ENTITY_ID" and "entity_id" still address one
                // entry.
                this.fieldValueMap = critGroup.fieldValueMap.ToDictionary(pair => pair.Key,
                                                                          pair => pair.Value,
                                                                          StringComparer.InvariantCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Sets the empty defaults shared by the two name constructors. It leaves id untouched, so
        /// each of those constructors must supply one.
        /// </summary>
        private void Initialize()
        {
            this.auxCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
            this.Operation = string.Empty;
            // The GroupingName setter discards empty strings, so this line leaves groupingName
            // null. The calling constructor assigns the real name afterwards.
            this.GroupingName = string.Empty;
            // Field names are matched ignoring case under the invariant culture, here and in every
            // other place that recreates this map.
            this.fieldValueMap = new Dictionary<string, ValueOperatorSet>(StringComparer.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Constructor: <see langword="internal"/> <see langword="initialize()"/>, generates a new GUID for the ID property. Name must not be empty/null
        /// </summary>
        public IRFilterCriteriaGroup(string name)
        {
            // Defaults are laid down first so the name assignment below is the last write. Failure
            // is a plain Exception, which callers can only catch as System.Exception.
            Initialize();
            // A fresh GUID per instance, so two groups created with the same name still differ in
            // ID and in GetHashCode.
            this.ID = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception("Empty/null Name used to create IRFilterCriteriaGroup");
            }
            this.GroupingName = name;
        }
        /// <summary>
        /// Constructor: <see langword="internal"/> <see langword="initialize()"/>. Name and ID must not be empty/null
        /// </summary>
        public IRFilterCriteriaGroup(string name, string id)
        {
            // Both values are checked before either is stored. No GUID is made here, so the
            // caller's ID is the group's only identity.
            Initialize();
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(id))
            {
                throw new Exception("Empty/null ID/Name used to create IRFilterCriteriaGroup");
            }
            this.GroupingName = name;
            this.ID = id;
        }

        /// <summary>
        /// Description for the filter critieria group. Must not be null/empty when adding the criteria group to a query
        /// </summary>
        [DataMember]
        public string GroupingName
        {
            get
            {
                return groupingName;
            }
            set
            {
                // Null or empty assignments are silently ignored, so a name can be replaced but
                // never cleared. This includes values written through this setter during
                // deserialization.
                if (!string.IsNullOrEmpty(value))
                {
                    groupingName = value;
                }
            }
        }
        /// <summary>
        /// Represents the operation(select, delete, update) the filter-set is applicable to. 
        /// </summary>
        [DataMember]
        public string Operation { get; set; }
        /// <summary>
        /// This property is useful in the criteria-grouping hierarchy, where one needs to
        /// modify/get to to a specific filter-criteria group, constitutes performing a remove
        /// from the hierarchy criteria-group-set/collection, followed by another add operation.
        /// The ID property defined by may value alone provide a unique identifier referring to
        /// the filter-criteria group in question. Either ID or name could be used to modify/get
        /// in tree hierarchy. Must not be empty/null/
        /// </summary>
        [DataMember]
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                // Same filtering as GroupingName: an empty ID is dropped without error and the
                // previous value stays in place.
                if (!string.IsNullOrEmpty(value))
                {
                    id = value;
                }
            }
        }
        /// <summary>
        /// Represents the boolean operator predicate used in grouping the contraints specified
        /// in this filter-group.
        /// </summary>
        [DataMember]
        public IRBooleanOperator IntraGroupBooleanOperator { get; set; }
        /// <summary>
        /// Filed Value Map/Dictionary; Ex. entity id<<5, 30, 21, 25, 100>> template id<<1>> where entity id and template id are field values and 5, 30, 20, 25, 100 are distinct entity id values and 1 is a distinct template id value.
        /// </summary>
        [DataMember]
        public IDictionary<string, ValueOperatorSet> FieldValueMap
        {
            // Returns the live dictionary, not a copy, so entries added through it bypass the
            // checks in AddFieldValues. The property has no setter, so the getter creates the map
            // for DataContractSerializer, which does not run constructors.
            get
            {
                if (fieldValueMap == null)
                {
                    fieldValueMap = new Dictionary<string, ValueOperatorSet>(StringComparer.InvariantCultureIgnoreCase);
                }
                return fieldValueMap;
            }
        }
        /// <summary>
        /// Override GetHashCode() this is necessary when using criteria groups in HashSets as
        /// we resort to a custom comparer using the Compare method when adding to the hash-set 
        /// HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the concatenated name and ID. For example, name "Files" and id "g1" hash the
            // text "Filesg1", and a null part adds nothing because C# concatenation treats null as
            // empty. The value changes whenever GroupingName or ID changes.
            return (this.groupingName + this.id).GetHashCode();
        }
        /// <summary>
        /// Set field-value set for a value-operationset. This a package of distinct values corresponding to a field of this group, all values pertinent to this field-value dimension must be co-specified in this method. Any existing value-operator-set for this field is replaced.
        /// </summary>
        /// <param name="field">
        /// A <see cref="System.String"/> field of this criteria group.
        /// </param>
        /// <param name="vals">
        /// A <see cref="ValueOperatorSet"/> Package of distinct values corresponding to this field.
        /// </param>
        public void AddFieldValues(string field, ValueOperatorSet vals)
        {

            // Recreates the map when it is missing, as after the copy constructor received null or
            // after DataContractSerializer built the object without a constructor.
            if (fieldValueMap == null)
            {
                fieldValueMap = new Dictionary<string, ValueOperatorSet>(StringComparer.InvariantCultureIgnoreCase);
            }
            // Rejects a null or empty field, a null set, or a set without values, and does so
            // without throwing. For example, passing an empty set for "FileName" leaves any
            // earlier FileName entry in place.
            if (!string.IsNullOrEmpty(field) && vals != null && vals.Values != null && vals.Values.Count > 0)
            {
                // The indexer replaces an existing entry for the same field, compared ignoring
                // case, instead of merging the two value sets.
                fieldValueMap[field] = vals;
            }
            // else ignore
        }
        /// <summary>
        /// Builds a ValueOperatorSet from raw strings and hands it to the other overload, so the
        /// same rules apply: if the new set ends up with no values, nothing is stored.
        /// </summary>
        public void AddFieldValues(string field, ICollection<string> vals, ValueType valType, IRBooleanOperator intraFieldBoolOp)
        {
            ValueOperatorSet valOpSet = new ValueOperatorSet();
            valOpSet.Type = valType;
            valOpSet.ValueOperator = intraFieldBoolOp;
            valOpSet.AddValues(vals);
            AddFieldValues(field, valOpSet);
        }
        /// <summary>
        /// The relationship of the filter-criteria-group in question with the rest of the query i.e. another filter-criteria group for instance with "OR" or N.A.
        /// </summary>
        [DataMember]
        public IRBooleanOperator AuxBindingBooleanOperator { get; set; }

        /// <summary>
        /// The Collection of auxilliary filter criteria groups.
        /// </summary>
        [DataMember]
        public ICollection<IRFilterCriteriaGroup> AuxCriteria
        {
            // The live set, with no setter. It is created here on an instance built without a
            // constructor.
            get
            {
                if (auxCriteria == null)
                {
                    auxCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
                }
                return auxCriteria;
            }
        }
        /// <summary>
        /// Add an auxillary filter criteria to this filter criteria group. 
        /// </summary>
        /// <param name="auxCriterion">
        /// A <see cref="IRFilterCriteriaGroup"/>
        /// </param>
        public bool AddAuxCriteria(IRFilterCriteriaGroup auxCriterion)
        {
            // Created on demand for the same reason as the map in AddFieldValues.
            if (auxCriteria == null)
            {
                auxCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
            }
            // HashSet.Add returns false and keeps the existing member when CriteriaGroupComparer
            // finds the group already present, so the return value tells whether the group was
            // new.
            return auxCriteria.Add(auxCriterion);
        }
        /// <summary>
        /// Add a collection of auxilliary filter criteria group to this filter criteria group. Adds the set differenc i.e. the only the new-set of auxcriteria which are not already contained(wrt to some notion of equality) in the set being populated.
        /// </summary>
        /// <param name="paramAuxCriteria">
        /// A <see cref="IRFilterCriteriaGroup"/>
        /// </param>
        public bool AddAuxCriteria(ICollection<IRFilterCriteriaGroup> paramAuxCriteria)
        {
            // A null collection is refused before the set is created. The method returns false and
            // auxCriteria may remain null.
            if (paramAuxCriteria == null)
            {
                return false;
            }
            if (auxCriteria == null)
            {
                auxCriteria = new HashSet<IRFilterCriteriaGroup>(new CriteriaGroupComparer());
            }
            // UnionWith adds only the groups the comparer does not already find in the set. Unlike
            // the single-group overload, this method reports true even when every group was a
            // duplicate.
            auxCriteria.UnionWith(paramAuxCriteria);
            return true;
        }
        /// <summary>
        /// The relationship of the filter-criteria-group's(current group plus all it auxCriteria) in question with the other filter-criteria-sets is 
        /// represented by this set-operation.
        /// </summary>
        [DataMember]
        public IRBooleanOperator AuxSetBooleanOperator
        {
            get; set;
        }
    }
    /// <summary>
    /// Represents a field-value dimension of a filter-criteria group, a meta field-value pair, where the fields will be a set values X which are conjoined commonly by another value Y say E.g Fields are FileName AND Fielname AND Filename, where Y(dimensional-boolean-operator representing how these three values are conjoined) is AND.
    /// </summary>
    [DataContract]
    public class ValueOperatorSet
    {

        /// <summary>
        /// Distinct values compared ignoring case, so "Report.doc" and "REPORT.DOC" are stored
        /// once.
        /// </summary>
        protected HashSet<string> values;
        /// <summary>
        /// Constructor
        /// </summary>
        public ValueOperatorSet()
        {
            this.values = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Hash-Set of values for this field-dimension.
        /// </summary>
        [DataMember]
        public ICollection<string> Values
        {
            // Returns the live set. It has no setter, so it is created here on an instance that
            // DataContractSerializer built without running the constructor.
            get
            {
                if (values == null)
                {
                    values = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                }
                return values;
            }
        }
        /// <summary>
        /// Add a value to the field-dimension-value-set. Ex. to the "template ID" dimension/metafield various template ids can be joined or disjointed with this operator. For example, if you were interested in any entities that had any of a certain set of template values, you would use the operator "FTOr". If you needed only those entities that linked to a multitude of templateIds,
        /// you would choose "FTAnd".
        /// </summary>
        public void AddValue(string val)
        {
            // Recreates the set with the same case-insensitive comparer when it is missing.
            if (values == null)
            {
                values = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
            }
            // HashSet.Add ignores a value already present under the case-insensitive comparer, so
            // adding "a" then "A" keeps one entry.
            values.Add(val);
        }
        /// <summary>
        /// Add values to the field-dimension-value-set.
        /// </summary>
        public void AddValues(ICollection<string> vals)
        {
            // Adds each value through AddValue, so values placed earlier stay; a null vals adds nothing.
            foreach (string val in CollectionUtils.ConvertItemsToHashSetStrings(vals, CollectionUtils.StringConvertor, StringComparer.InvariantCultureIgnoreCase))
            {
                AddValue(val);
            }
        }
        /// <summary>
        /// Represents the boolean operator displayed by the various values that constitute this field-value-dimension specified in this criteria group.
        /// </summary>
        [DataMember]
        public IRBooleanOperator ValueOperator { get; set; }

        /// <summary>
        /// Value-type for the values in this dimension. Ex. Filename, ExpireDate etc. This is generally used only for metadata comparisons, not for free-text index comparisons as the default(if not specified) free-text index value-type is used.
        /// </summary>
        [DataMember]
        public ValueType Type { get; set; }
    }
    /// <summary>
    /// A container class with all the necessary information to be able to process/against an information-retrieval system/or continue processing(paginating) from where it was left off in a previous query. They should be either created independently and this property(on a query response) is set and passed to the query,
    /// or the one supplied in the query response is recycled for future queries. 
    /// </summary>
    [DataContract]
    public class QueryProcessingInfo
    {
        /// <summary>
        /// Starts a query with a new GUID ID, an empty name, an empty parameter list and a zeroed
        /// traversal context. ResultOffset, PageSize, SampleSize and TimeoutInMS stay zero until a
        /// caller sets them.
        /// </summary>
        public QueryProcessingInfo()
        {
            this.ID = Guid.NewGuid().ToString();
            this.Name = string.Empty;
            // Non-null so callers can add parameters at once. The copy constructor also needs a
            // source with this list set, because the List constructor throws on null.
            this.QueryParameters = new List<IRParameter>();
            this.TraversalContext = new QueryResultsContext();
        }

        /// <summary>
        /// Copies paging state and parameters for a follow-up query. ID, Name, ResultsMode,
        /// TraversalMode and TimeoutInMS are not copied, so ID and Name are null and the rest take
        /// their defaults. A null argument leaves every property at its default, including null
        /// QueryParameters and TraversalContext.
        /// </summary>
        public QueryProcessingInfo(QueryProcessingInfo arg)
        {
            if (arg != null)
            {
                this.Mode = arg.Mode;
                this.ResultOffset = arg.ResultOffset;
                this.PageSize = arg.PageSize;
                this.SampleSize = arg.SampleSize;
                // A new list over the same IRParameter instances, so editing the list does not
                // affect the source but changing a parameter object does.
                this.QueryParameters = new List<IRParameter>(arg.QueryParameters);
                // The context copy constructor accepts null and then yields an all-zero context,
                // so a source without a context still produces a usable copy.
                this.TraversalContext = new QueryResultsContext(arg.TraversalContext);
            }
        }
        /// <summary>
        /// Mode of operation, can be HAvailability, Performance. The aim of "HA" mode(true) is to return as many results is possibles as not all specified
        /// servers and/or administrative-units(entities and information-packets) may be reachable, and "Performance" aims at getting the first
        /// pageSize worth of results quickly even if partial results cause the query to fail. If pertinent admin info-pkt/entities are not reachable
        /// any query will/must fail as pertinent results may be inaccessible to said query and thus would not be selected.
        /// </summary>
        [DataMember]
        public HAMode Mode { get; set; }
        /// <summary>
        /// Offset in the query result-set from which to return results.
        /// </summary>
        [DataMember]
        public ulong ResultOffset { get; set; }
        /// <summary>
        /// Number of results per page.
        /// </summary>
        [DataMember]
        public uint PageSize { get; set; }
        /// <summary>
        /// Number of results to sample.
        /// </summary>
        [DataMember]
        public uint SampleSize { get; set; }
        /// <summary>
        /// Parameters passed along with the query.
        /// </summary>
        [DataMember]
        public List<IRParameter> QueryParameters { get; set; }
        /// <summary>
        /// The goal of a query response that is non-empty is to pass back this property set to the current state of a query/traversal, all member variables are meant for querying the information-retrieval system/traversing results the results for retrieval of the next set of results. First the property
        /// TraversalContext.EstimatedTotalHits should be checked, if this property(EstimatedTotalHits) is 0, resubmit the query and this property(EstimatedTotalHits) will be set by the server or the query will fail, once the estimate is set certain properties of this member(property) must be set, ex. the ResultOffset refer to those properties in this context class
        /// for details else query will fail.
        /// </summary>
        [DataMember]
        public QueryResultsContext TraversalContext { get; set; }
        /// <summary>
        /// Accumulation Results-Mode may be <see langword="Blocking"/> or <see langword="Traversal"/>. In blocking-mode query results must be consumed page-by-page under the query-processing-information, if query results are loaded from the server,
        /// under <see langword="Traversal"/>-mode results are traversed(fetched)  and cached evenly from the servers till attemptToGetPageSizeNumResultsOrTrim() (QueryResultsCollection.attemptToGetPageSizeNumResultsOrTrim()) returns true, attemptToGetPageSizeNumResultsOrTrim() will also trim any results that are cached minus the pageSize number of results.
        /// </summary>
        [DataMember]
        public ResultsAccumulationMode ResultsMode { get; set; }

        [DataMember]
        public TraversalStyle TraversalMode { get; set; }
        /// <summary>
        /// Name for the query processing info.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// ID for the query processing information.
        /// </summary>
        [DataMember]
        public string ID { get; set; }
        /// <summary>
        /// Query execution timeout in milliseconds.
        /// </summary>
        [DataMember]
        public int TimeoutInMS { get; set; }
    }
    /// <summary>
    /// A container class with context information useful fo continued traversal of a query.
    /// </summary>
    [DataContract]
    public class QueryResultsContext
    {
        /// <summary>
        /// Leaves every value at zero or null, the same state the copy constructor produces for a
        /// null argument.
        /// </summary>
        public QueryResultsContext()
        {
        }
        /// <summary>
        /// Copies five of the seven values, so StartOffset and NextOffsetLimit are zero in the
        /// copy. A null argument gives the same result as the default constructor.
        /// </summary>
        public QueryResultsContext(QueryResultsContext refContext)
        {
            if (refContext != null)
            {
                // EstimatedTotalHits travels with the copy, so a follow-up query starts with the
                // estimate already known instead of at 0.
                this.EstimatedTotalHits = refContext.EstimatedTotalHits;
                this.LastOffsetRetrieved = refContext.LastOffsetRetrieved;
                this.PreviousState = refContext.PreviousState;
                this.Info = refContext.Info;
                this.PreviousTraversalStatus = refContext.PreviousTraversalStatus;
            }
        }
        /// <summary>
        /// Number of total query results/hits that match query-search criteria across all partitioned federated servers, entities.
        /// </summary>
        [DataMember]
        public long EstimatedTotalHits { get; set; }
        /// <summary>
        /// Result offset from which to start results quering.
        /// </summary>
        [DataMember]
        public long StartOffset { get; set; }
        /// <summary>
        /// The last offset that was consumed by a requestor. This offset need not be the same as the offset in the results-items collection,
        /// as the underlying server-collection-cursor might an old instance of the offset parameter in the query-info object.
        /// </summary>
        [DataMember]
        public long LastOffsetRetrieved { get; set; }
        /// <summary>
        /// Represents the present state of the query, state is a key to proceeding/tracking through query traversal all the way to the query ending or being continued.
        /// </summary>
        [DataMember]
        public TraversalState PreviousState { get; set; }
        /// <summary>
        /// Limit to the offset retrieved.
        /// </summary>
        [DataMember]
        public long NextOffsetLimit { get; set; }
        /// <summary>
        /// general presently unused.
        /// </summary>
        [DataMember]
        public string Info { get; set; }
        /// <summary>
        /// helps track query-traversal status and update rapidly executing traversals for a page of results, this is a per-server per query iteration variable, the value of the variable is the last
        /// server-entity/admin-unit from and to which the query-results were completed.
        /// </summary>
        [DataMember]
        public long PreviousTraversalStatus { get; set; }
    }
    /// <summary>
    /// Represents a Pelvevel App/UA/Entity. 
    /// </summary>
    [DataContract]
    public class ExtendedHostInfo : HostInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="refHostInfo">
        /// A <see cref="HostInfo"/>
        /// </param>
        public ExtendedHostInfo(HostInfo refHostInfo) : base(refHostInfo) { }
        /// <summary>
        /// Commvcell ID for that entity or app type
        /// </summary>
        [DataMember]
        public int originalEntityId
        {
            get; set;
        }
        /// <summary>
        /// time-zone offset from GMT/UTC
        /// </summary>
        [DataMember]
        public string hostTimeZoneName
        {
            get; set;
        }
    }
    /// <summary>
    /// Credentials for something like an entity or say a pelvevel-pseudo-client
    /// </summary>
    [DataContract]
    public class Credentials
    {
        public string user;
        public string password;
        public bool isEncrypted;
        public string mode;
        public string domain;
        /// <summary>
        /// Constructor
        /// </summary>
        public Credentials()
        {

        }
    }
    
    
    /// <summary>
    /// Response for an app or entity. One level in federated and tiered search results "tree".
    /// </summary>
    [DataContract]
    public class IRResultCollection
    {
        /// <summary>
        /// Builds the nested per-engine response so IndividualResponse.resultItems.resultItem is an
        /// empty list that can take items at once. Later lines dereference objects made by earlier
        /// ones, so the order of these assignments cannot change.
        /// </summary>
        public IRResultCollection()
        {
            this.IndividualResponse = new DM2ContentIndexingMsg.ResponsePerEngine();
            this.IndividualResponse.resultItems = new DM2ContentIndexingMsg.GResultItems();
            this.IndividualResponse.proccessingInfo = new DM2ContentIndexingMsg.GProcessingInfo();
            this.IndividualResponse.resultItems.resultItem = new List<DM2ContentIndexingMsg.GResultItem>();
        }
        /// <summary>
        /// Represents the aggregate response for an entity
        /// </summary>
        [DataMember]
        public DM2ContentIndexingMsg.ResponsePerEngine IndividualResponse
        {
            get; set;
        }
        /// <summary>
        /// Raw Query without Galaxy security criteria, assuming from an static transform policy. Also Galaxy-security is the default security mechanism, but could be turned off.
        /// </summary>
        [DataMember]
        public string rawQuerySansGalaxySecurity
        {
            get;set;
        }
        /// <summary>
        /// ID for this result collection, same as endpoint ID.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// ID of the engine, for an engine, this is an alternate ID.
        /// </summary>
        [DataMember]
        public string EngineID { get; set; }
        /// <summary>
        /// the transformation policy applied for this result collection.
        /// </summary>
        [DataMember]
        public IRResultTransform resultXformation { get; set; }
    }

    /// <summary>
    /// Response for an app or entity. One level in federated and tiered search results "tree".
    /// </summary>
    
    public class IRResultAggregate
    {
        /// <summary>
        /// Constructor, initializes response, result-collection and traversal context along their substructures.
        /// </summary>
        public IRResultAggregate()
        {
            // Builds the full nested aggregate response, including an empty result list and an
            // empty traversal-context list, so callers can append to both without null checks.
            this.AggregateResponse = new DM2ContentIndexingMsg.CVSearchResp();
            this.AggregateResponse.searchResult = new DM2ContentIndexingMsg.GResultItems();
            this.AggregateResponse.proccessingInfo = new DM2ContentIndexingMsg.GProcessingInfo();
            // Depends on searchResult being assigned above. With the two lines swapped, this
            // dereference would throw NullReferenceException, and the same holds for the traversal
            // list after federatedTraversalContext.
            this.AggregateResponse.searchResult.resultItem = new List<DM2ContentIndexingMsg.GResultItem>();
            this.AggregateResponse.federatedTraversalContext = new DM2ContentIndexingMsg.QueryResultsContextList();
            this.AggregateResponse.federatedTraversalContext.traversalContextList = new List<DM2ContentIndexingMsg.QueryResultsContext>();
        }
        /// <summary>
        /// Represents the aggregate response for an entity
        /// </summary>
        [DataMember]
        public DM2ContentIndexingMsg.CVSearchResp AggregateResponse
        {
            get; set;
        }
        /// <summary>
        /// ID for this result collection, same as endpoint ID.
        /// </summary>
        [DataMember]
        public string ID { get; set; }
        /// <summary>
        /// the transformation policy applied for this result collection.
        /// </summary>
        [DataMember]
        public IRResultTransform resultXformation { get; set; }

    }

    /// <summary>
    /// Represents the documents/files/emails... etc returned in a query response from an entity or App.
    /// </summary>
    [DataContract]
    public class IRResults
    {
        /// <summary>
        /// Represents Command-Params for the search-results
        /// </summary>
        [DataMember]
        public IRResultProcessingInfo ProcessingInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Represents the list/collection of search-results
        /// </summary>
        [DataMember]
        public List<IRResultItem> ResultItemCollection
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Loosely mirrors the XML header/process block defined in the 
    /// Message specification. It aims to help in commanding a search, and provide
    /// meta information about a search and its results. The c# model use is to simplify
    /// the search query/response XML message for non however.
    /// </summary>
    [DataContract]
    public class IRResultProcessingInfo
    {
        /// <summary>
        /// Represents the ID/serial number for the search request/response.
        /// </summary>
        [DataMember]
        public long SearchRequestID
        {get; set;
        }
        /// <summary>
        /// Represents one of the operation modes(FederatedHighPerformance, FederatedHighAvailability etc.) operation mode.
        /// </summary>
        [DataMember]
        public ResultsAccumulationMode Mode
        {
            get; set;
        }
        /// <summary>
        /// Represents number of hits in a search.
        /// </summary>
        [DataMember]
        public long TotalHits
        {
            get; set;
        }
        /// <summary>
        /// Represents the offset in the query-resultset from where to retrieved results.
        /// </summary>
        [DataMember]
        public long Offset
        {
            get; set;
        }
        /// <summary>
        /// Useful when sampling information-retrieval system, provides a regular index-interval for skipping over results.
        /// </summary>
        [DataMember]
        public long SamplingInterval
        {
            get; set;
        }
        /// <summary>
        /// Number of results to be contained in this search-reponse.
        /// </summary>
        [DataMember]
        public long PageSize
        {
            get; set;
        }
        /// <summary>
        /// Represents the final text string to be searched for.
        /// </summary>
        [DataMember]
        public string Keyword
        {
            get; set;
        }
        /// <summary>
        /// Represents the raw-text-query string submitted by the user.
        /// </summary>
        [DataMember]
        public string QueryString
        {
            get; set;
        }
        /// <summary>
        /// Represents the transformed query string after various transform policies are applied to the raw-query-string.
        /// </summary>
        [DataMember]
        public string TransformedQuery
        {
            get; set;
        }
        /// <summary>
        /// Represents the number of hits at this stage,i.e. once the query is complete.
        /// </summary>
        [DataMember]
        public ulong CurrentHits
        {
            get; set;
        }
        /// <summary>
        /// Timt taken to run the query.
        /// </summary>
        [DataMember]
        public ulong QueryExecutionTime
        {
            get; set;
        }
        ///Helper property to facilitate the transformation process
        /// Represents the first offset in a paginated result-set sequence.
        [DataMember]
        private long CurrentStartOffset
        {
            // Private but still serialized, because DataContractSerializer honours DataMember on
            // non-public members. Code outside the class can neither read nor set these offsets or
            // SampleSize.
            get;set;
        }
        /// Represents the final offset in a paginated result-set sequence.
        [DataMember]
        private long CurrentEndOffset
        {
            get; set;
        }
        /// <summary>
        /// Represents a number of result-itmes in a paginated result-set.
        /// </summary>
        [DataMember]
        private long SampleSize
        {
            get;set;
        }

    }
    /// <summary>
    /// Represents a single results item in a query-response, usually accumulated in an IRResults collection object.
    /// </summary>
    [DataContract]
    public class IRResultItem
    {
        /// <summary>
        /// ID in Query-Response
        /// </summary>
        [DataMember]
        public string ContentID
        {
            get; set;
        }
        /// <summary>
        /// presently unused but will contain base-url for the content in reference
        /// </summary>
        [DataMember]
        public string ContentURI
        {
            get; set;
        }
        /// <summary>
        /// Name of the item in the query-response, could be file-name, email-name, calendar-item name...etc.
        /// </summary>
        [DataMember]
        public string ContentName
        {
            get; set;
        }
        /// <summary>
        /// Full path of the item in the query-response, could be file-path, email-folder, calendar-folder
        /// </summary>
        [DataMember]
        public string ContentPath 
        {
            get;set;
        }
        /// <summary>
        /// MIME type of the item.
        /// </summary>
        [DataMember]
        public string MIMEType 
        {
            get;set;
        }
        /// <summary>
        /// Time as reported by primary-provider, (ex. file-system) Epoch time representing the modified date for this item  at the primary-provider.
        /// </summary>
        [DataMember]
        public int modifiedTime 
        {
            get;set;
        }
        /// <summary>
        /// Epoch time representing the creation date for this item  at the primary-provider.
        /// </summary>
        [DataMember]
        public int createdTime 
        {
            get;set;
        }
        /// <summary>
        /// Epoch time representing the access time for this item at the primary-proivder.
        /// </summary>
        [DataMember]
        public int accessedTime 
        {
            get;set;
        }
        /// <summary>
        /// Status of this search-item in the search index: include pending(0), no text(1), unsupported(2), file error(3) or indexed(4).
        /// </summary>
        [DataMember]
        public int indexedState 
        {
            get;set;
        }
        /// <summary>
        /// Size for the query result-item, for a file, this is the file-size, for an email it would be the email-size.
        /// </summary>
        [DataMember]
        public long sizeKB 
        {
            get;set;
        }
        /// <summary>
        /// Query-response item URL from which the file can be retrieved. e.g. Browse API.
        /// </summary>
        [DataMember]
        public string viewSourceURL 
        {
            get;set;
        }
        /// <summary>
        /// HTML output that can directly rendered for an individual search-document.
        /// </summary>
        [DataMember]
        public string htmlSource 
        {
            get;set;
        }
        /// <summary>
        /// Represents the ranking for this search-result- item.
        /// </summary>
        [DataMember]
        public double rank 
        {
            get; set;
        }
        /// <summary>
        /// Any error pushed from the backup-system that would need to be reported to the 
        /// user.
        /// </summary>
        [DataMember]
        public string pushError 
        {
            get;set;
        }
        /// <summary>
        /// Job-ID for indexer parsed-file this result-item corresponds to. Job-ID as pushed from the MediaAgent
        /// </summary>
        [DataMember]
        public ulong jobId
        {
            get;set;
        }
        /// <summary>
        /// Job ID used to run the indexing(text-classification), process and traverse the Indexsession-DB
        /// </summary>
        [DataMember]
        public ulong ciJobId
        {
            get;set;
        }
        /// <summary>
        /// File ID in the indexer-file-backup archive
        /// </summary>
        [DataMember]
        public long aFileId
        {
            get;set;
        }
        /// <summary>
        /// Represents the position of this file-offset in the indexer-file-backup archive.
        /// </summary>
        [DataMember]
        public long aFileOffset
        {
            get;set;
        }
        /// <summary>
        /// Represents the length of the archive file defined by [aFileId, aFileOffset, aFileLength]
        /// </summary>
        [DataMember]
        public long aFileLength
        {
            get;set;
        }
        /// <summary>
        /// Represents the commcell number for this item.
        /// </summary>
        [DataMember]
        public int commcellNo
        {
            get; set;
        }
        /// <summary>
        /// Time in the epoh format (number of seconds elapsed since 1970) marking the start-of-day for the associated backup-job time.
        /// </summary>
        [DataMember]
        public int backupTime
        {
            get;set;
        }
        /// <summary>
        /// Enumerations of the Application-Source for this item.
        /// </summary>
        [DataMember]
        public int appType
        {
            get;set;
        }
        /// <summary>
        /// This must be initialized and set to the App-ID number or a search-result item will be discarded from this set.
        /// </summary>
        [DataMember]
        public int appID
        {
            get; set;
        }
        /// <summary>
        /// Any error resulting from the transparent text-extraction process that is deemed not essential, of possible interest to the user, errors that must be reported to the UA are piggy backed onto the search-response results and passed up transparently to the User-Application or UA(Web-Search API).
        /// </summary>
        [DataMember]
        public string processingError
        {
            get;set;
        }
        /// <summary>
        /// URL of the indexing server for this item.
        /// </summary>
        [DataMember]
        public string indexingServerURL
        {
            get;set;
        }
        /// <summary>
        /// URL from which to view the document-source.
        /// </summary>
        [DataMember]
        public string viewSource
        {
            get;set;
        }
        /// <summary>
        /// Snippet text extracted from the search-results items, texts are by character or by matching surrounding(context) words to keywords in the search query.
        /// </summary>
        [DataMember]
        public string teaserText
        {
            get;set;
        }
        /// <summary>
        /// Snippet text extracted from the search-results items, texts are by character or by matching surrounding(context) words to keywords in the search query.
        /// </summary>
        [DataMember]
        public string contextualTeaser
        {
            get;set;
        }
        /// <summary>
        /// Encapsulates the user-info and user-group-info fields i.e. some or all components of Galaxy-security which can be used to attenuate security at the UA.
        /// </summary>
        [DataMember]
        public UserInfo ContentSecurity
        {
            // No constructor sets this, so it is null unless a caller assigns it, and readers must
            // check before use.
            get;set;
        }
       /// <summary>
        /// A down-push-tagging object that may or may not contain tag-comments, any number of tags may be specified with any number of comments using the BrowseALLTag API. The SearchTagEndpoint is used to retrieve the tags that correspond to
        /// search item IDs in a search-response. If such tags are found for a search result-items they attached directly to the item.
       /// </summary>
        [DataMember]
        public List<ContentTag> Tags
        {
            // Likewise null until assigned, because the class has no constructor that creates the
            // list. Enumerate it only after a null check.
            get;set;
        }

    }
    /// <summary>
    /// Represents the data and meta-data for a UserInfo, mainly used to push down composite-objects from query results to result-items. In a Security/Tag sense helps accumulate information on a per-query-result-item basis.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        /// <summary>
        /// User Email used both as a security meta-field and tag/comments.
        /// </summary>
        [DataMember]
        public string user
        {
            get;set;
        }
        /// <summary>
        /// Security tag used both for user-group security/qurery-attenuation and a display/metadata field. 
        /// </summary>
        [DataMember]
        public string group
        {
            get;set;
        }

    }
    
    /// <summary>
    /// Represents a security tags or user-comments, SC ID which may be added to one or more tags without comments, or one tag with any number of comments in the BrowseALLTag js API either by a UA(which can optionally mandate a "tag" to always add comments, and may not allow tag-less comments) or by a user.
    /// </summary>
    [DataContract]
    public class ContentTag
    {
        /// <summary>
        /// User-defined tag-name this could be any string. For example, a user could add one tag with no comment, a tag with any number of comments with no tag-name, or as many (tagID, comment) pairs as desired.
        /// </summary>
        [DataMember]
        public string tagID { get; set; }
        /// <summary>
        /// User-comment added to a tag-instance in a tag, this might be unique to a (tagID, comment, context)3-tuple for a document.
        /// </summary>
        [DataMember]
        public string comment { get; set; }
        /// <summary>
        /// Private yet a DataMember, so the user list travels through DataContractSerializer while
        /// no code outside the class can reach it.
        /// </summary>
        [DataMember]
        private List<UserInfo> UserList { get; set; }

    }
}
