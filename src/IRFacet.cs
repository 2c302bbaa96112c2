/*
 * Models facets as named groups of bins, each bin holding restriction strings and a comparison
 * operator used to narrow query results. IRFacetBin requires a facet ID and a name and gives each
 * bin a new GUID. IRFacet keeps its bins in a HashSet under IRFacetBinComparer and always stores
 * copies, each restamped with the facet's own ID. IRQueryFacet wraps one IRFacet with an ordering
 * style and a boolean operator, forwarding name, ID and bin lookups and returning empty or null
 * when no facet is attached. The bin lookups return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvevel.InfoRetrieval.Search.Utils;
using System.Runtime.Serialization;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// The data and meta-data of a bin, models an enumeration of a facet.
    /// </summary>
    [DataContract]
    public class IRFacetBin
    {
        /// <summary>
        /// Bin GUID. Unlike the silent setters of IRFilterCriteriaGroup, the ID setter here throws
        /// on empty input.
        /// </summary>
        protected string id;
        protected string fID;
        /// <summary>
        /// A List, so duplicate restrictions are kept, in insertion order.
        /// </summary>
        protected ICollection<string> values; // restriction criteria: values
        protected IRComparisonOperator compOp;

        /// <summary>
        /// Constructor initialize ID with new GUID. Account for and throw Exception if FacetID and Name are both null/empty
        /// </summary>
        public IRFacetBin(string paramFacetId, string paramName)
        {
            // Both arguments must be non-empty, and the check runs before FacetID is assigned,
            // whose setter would reject an empty value anyway.
            this.id = Guid.NewGuid().ToString();
            if( (string.IsNullOrEmpty(paramFacetId) == true) ||  (string.IsNullOrEmpty(paramName) == true))
            {
                throw new Exception("Cannot create facet-bucket(bin) for a null/empty Facet ID or Null/Empty Name");
            }
            this.Name = paramName;
            this.FacetID = paramFacetId;
            // Defaults are an empty friendly name, an empty restriction list, and FTEquals as the
            // comparison operator until a caller changes it.
            this.friendlyName = string.Empty;
            this.values = new List<string>();
            this.ComparisonOp = IRComparisonOperator.FTEquals;
        }
        /// <summary>
        /// Constructor: copy-paste facet-bin parameter, Initialize a GUID ID for this bin. Account for the condition FacetID and Name are both null/empty, or say the paramBin argument is null
        /// </summary>
        public IRFacetBin(IRFacetBin paramBin)
        {
            // Copies a bin under a new GUID. With a null argument nothing is set, leaving id,
            // FacetID and Name null, although the Vals getter still returns a list because it
            // creates one on demand.
            if(paramBin != null)
            {
                if ((string.IsNullOrEmpty(paramBin.FacetID) == true) || (string.IsNullOrEmpty(paramBin.Name) == true))
                {
                    throw new Exception("Cannot create facet-bucket(bin) for a null/empty Facet ID or Null/Empty Name");
                }
                this.Name = paramBin.Name;
                this.FacetID = paramBin.FacetID;
                this.friendlyName = paramBin.friendlyName;
                this.Count = paramBin.Count;
                // A new GUID, not the source's, so a copy and its original never share an ID.
                // IRFacet stores only such copies.
                this.id = Guid.NewGuid().ToString();
                this.ComparisonOp = paramBin.ComparisonOp;
                // Reading paramBin.Vals creates an empty list on the source if it had none, and
                // AddValues skips nulls. A source with ["a", null, "b"] therefore yields a copy
                // holding ["a", "b"] in a list of its own.
                AddValues(paramBin.Vals); // Use AddValues instead of the paramBin.Restrictions member variabel directly
            }

        }
        /// <summary>
        /// property Bin ID, no need to check for parameters for null/empty/ additional checking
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
                // Rejects null or empty with a plain Exception, so the ID can be replaced but
                // never cleared.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("Cannot set a null/empty Facet ID");
                }
                this.id=value;
            }
        }
        /// <summary>
        /// property Facet ID, no need to check for parameters for null/empty/ additional checking
        /// </summary>
        [DataMember]
        public string FacetID
        {
            get
            {
                return fID;
            }
            set
            {
                // Throws on empty. IRFacet's add methods set this on every stored copy, so a facet
                // whose ID is empty cannot take bins.
                if (string.IsNullOrEmpty(value))
                {
                    throw new Exception("Cannot set a null/empty Facet ID");
                }
                this.fID = value;
            }
        }
        /// <summary>
        /// the name of the property, the Name is redundant within the scope of a facet, however a facet is uniquely identified by its parent Facet ID.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// friendly name for this bin, could be a display
        /// </summary>
        [DataMember]
        public string friendlyName { get; set; }
        /// <summary>
        /// restrictions(collection of strings) that must be specified for this bin(range or enumeration)
        /// </summary>
        [DataMember]
        public ICollection<string> Vals { get { if (values == null) { values = new List<string>(); } return values; } set { values = value; } }
        /// <summary>
        /// Add many bin range or enumeration restrictions.
        /// </summary>
        public void AddValues(ICollection<string> paramValues)
        {
            // A null collection is ignored and nulls inside it are skipped. Duplicates are kept
            // because values is a List.
            if (paramValues != null)
            {
                if (values == null)
                {
                    values = new List<string>();
                }
                foreach (var value in paramValues)
                {
                    if (value != null)
                    {
                        values.Add(value);
                    }
                }
            }
        }
        /// <summary>
        /// Add a restriction(value) to this Facet-Bin
        /// </summary>
        public void AddValue(string paramValue)
        {
            // Unlike AddValues, this does not create the list. It relies on values existing, which
            // holds after either constructor with a non-null argument or after any read of Vals. A
            // null value is ignored.
            if (paramValue != null)
            {
                values.Add(paramValue);
            }
        }
        /// <summary>
        /// When a facet-bin is used to limit query-response as a query facet the facet-bin inherits its comparison operator properly from the parent Facet's Type, not all fields are applicable to all facets and 
        /// may be NULL. For example, a File facet has a File-Name bin and does not have a Keywords bin; Other approach is to Attenuate the results in one go, then recursively apply facet-limiting of varied facet types
        /// be little-less-efficient than faceting and attenuating the results in one-go.
        /// </summary>
        [DataMember]
        public IRComparisonOperator ComparisonOp { get { return compOp; }
            set { this.compOp = value; } }
        /// <summary>
        /// When a query specifies a query facet(i.e. limit facet content to the current query response), tha limit value is stored in this property.
        /// </summary>
        [DataMember]
        public long Count { get; set; }
        /// <summary>
        /// Returns the ID alone, or, when Name is non-empty, the form "id Name:friendlyName", for
        /// example "g1 Size:Large".
        /// </summary>
        public override string ToString()
        {
            string toRet = id;
            if(!string.IsNullOrEmpty(Name))
            {
                toRet = toRet + " " + Name + ":" + friendlyName;
            }
            return toRet;
        }
    }
    /// <summary>
    /// Represents a facet i.e. a set of bins and their members(restrictions/values), a facet-type along with a root facet-name corresponds to a query endpoint/node.
    /// </summary>
    [DataContract]
    public class IRFacet
    {
        /// <summary>
        /// Bins deduplicated by IRFacetBinComparer. Both constructors create it; only an instance
        /// built by DataContractSerializer starts without it, and the Bins getter creates it then.
        /// </summary>
        protected HashSet<IRFacetBin> bins;

        /// <summary>
        /// Constructor initializes the Facet ID to a GUID, which is readable by the read-only property ID.
        /// </summary>
        public IRFacet(string paramName, ValueType paramFtype)
        {
            // The ID is set first and both arguments are then required. The bin set is created
            // here, so a facet built this way always has one.
            this.ID = Guid.NewGuid().ToString();
            if((string.IsNullOrEmpty(paramName) == true) || (paramFtype == null))
            {
                throw new Exception("Cannot create Facet with an empty Name/null ValueType");
            }
            this.Name = paramName;
            this.FType = paramFtype;
            bins = new HashSet<IRFacetBin>(new IRFacetBinComparer());
            this.FriendlyName = string.Empty;
        }
        /// <summary>
        /// Constructor that copies memberwise the facet in question. The ID property is overwritten by its very own fresh GUID, even though this copy constructor will copy the same ID(GUID) as its parameter if parameter paramFaacet !+ null. Account for the condition where the parameter paramFaacet is null. This condition will result in the ID being set to a fresh GUID, and the Name and ValueType properties are set to empty and null respectively.
        /// </summary>
        public IRFacet(IRFacet paramFacet)
        {
            // The ID is set to a new GUID before the branch and again inside it, so a copy never
            // keeps its source's ID. A null argument leaves Name and FType unset, and Unit is
            // never copied.
            this.ID = Guid.NewGuid().ToString();
            bins = new HashSet<IRFacetBin>(new IRFacetBinComparer());
            if(paramFacet != null)
            {
                if ((string.IsNullOrEmpty(paramFacet.Name) == true) || (paramFacet.FType == null))
                {
                    throw new Exception("Cannot create Facet with an empty Name/null ValueType");
                }
                this.Name = paramFacet.Name;
                this.FType = paramFacet.FType;
                this.FriendlyName = paramFacet.FriendlyName;
                this.Count = paramFacet.Count;
                this.ID = Guid.NewGuid().ToString();
                // Bins are copied one by one, each taking a new GUID and this facet's new ID as
                // FacetID. An empty source leaves the copy with an empty set.
                AddFacetBins(paramFacet.Bins); // Its AddFacetBins that actually datamembercopies through this copy constructor
            }

        }
        /// <summary>
        /// Property: Facet name
        /// </summary>
        [DataMember]
        public string Name {get; set;}
        /// <summary>
        /// Property: Facet ID
        /// </summary>
        [DataMember]
        public string ID {get;set;}
        /// <summary>
        /// Property: Collection representing the set of bins of this facet.
        /// </summary>
        [DataMember]
        public ICollection<IRFacetBin> Bins { get { if (bins == null) { bins = new HashSet<IRFacetBin>(new IRFacetBinComparer()); } return bins; } }
        /// <summary>
        /// Method to add a collection of facet-bins, will not override any existing bins.
        /// </summary>
        /// <param name="paramBins">
        /// A <see cref="IRFacetBin"/>
        /// </param>
        public void AddFacetBins(ICollection<IRFacetBin> paramBins)
        {
            // Stores a copy of each non-null bin. When the comparer finds an equal bin already
            // present, HashSet.Add keeps the existing bin and drops the copy. A null paramBins
            // throws at the foreach.
            foreach (var bin in paramBins)
            {
                // Created inside the loop, so an empty collection never creates the set.
                if(bins == null)
                {
                    bins = new HashSet<IRFacetBin>(new IRFacetBinComparer());
                }
                if (bin != null)
                {
                    // The copy constructor throws for a bin without FacetID or Name. That stops
                    // the loop with the earlier bins already stored.
                    IRFacetBin tempBin = new IRFacetBin(bin);
                    // Restamps the copy with this facet's ID, replacing whatever facet the source
                    // bin belonged to.
                    tempBin.FacetID = ID;
                    bins.Add(tempBin);
                }

            }
        }
        /// <summary>
        /// Method to add a facet-bin
        /// </summary>
        /// <param name="paramBin">
        /// A <see cref="IRFacetBin"/>
        /// </param>
        public void AddFacetBin(IRFacetBin paramBin)
        {
            // Same as one pass of AddFacetBins, except that the set is created only for a non-null
            // bin. The result of Add is discarded, so a duplicate is dropped without notice.
            if(paramBin != null)
            {
                if (bins == null)
                {
                    this.bins = new HashSet<IRFacetBin>(new IRFacetBinComparer());
                }
                IRFacetBin tempBin = new IRFacetBin(paramBin);
                tempBin.FacetID = ID;
                bins.Add(tempBin);
            }
        }
        /// <summary>
        /// Interface to check for a bin by name. Bin names are unique within a facet, Facet
        /// name alone uniquely identifies a node/endpoint in a query and must be unique, as is implied
        /// in the constructor to begin with. Account for possibility of null/empty bin Name parameter.
        /// </summary>
        /// <param name="paramName">
        /// A <see cref="System.String"/>
        /// </param>
        /// <returns>
        /// A <see cref="IRFacetBin"/>
        /// </returns>
        public IRFacetBin GetFacetBinByName(string paramName)
        {
            // Matches with string.Compare, which is culture-sensitive and case-sensitive. Returns
            // null for an empty name or when no bin matches.
            if(!string.IsNullOrEmpty(paramName))
            {
                return bins.FirstOrDefault(bin => string.Compare(bin.Name, paramName) == 0);
            }
            return null;
        }

        /// <summary>
        /// Interface to check for a bin by ID. Account for possibility of null/empty bin ID parameter.
        /// </summary>
        /// <param name="paramId">
        /// A <see cref="System.String"/>
        /// </param>
        /// <returns>
        /// A <see cref="IRFacetBin"/>
        /// </returns>
        public IRFacetBin GetFacetBinByID(string paramId)
        {
            if (!string.IsNullOrEmpty(paramId))
            {
                // Same pattern by ID: null when the ID is absent or empty.
                return bins.FirstOrDefault(bin => string.Compare(bin.ID, paramId) == 0);
            }
            return null;
        }
        /// <summary>
        /// Interface to check for a bin by friendly name. Account for possibility of null/empty bin friendly name parameter.
        /// </summary>
        /// <param name="paramFriendlyName">
        /// A <see cref="System.String"/>
        /// </param>
        /// <returns>
        /// A <see cref="IRFacetBin"/>
        /// </returns>
        public IRFacetBin GetFacetBinByFriendlyName(string paramFriendlyName)
        {
            if(!string.IsNullOrEmpty(paramFriendlyName))
            {
                // Same pattern by friendly name, so a bin whose friendlyName is still empty can
                // never be found this way.
                return bins.FirstOrDefault(bin => string.Compare(bin.friendlyName, paramFriendlyName) == 0);
            }
            return null;
        }

        /// <summary>
        /// FriendlyName of this bin, used for display
        /// </summary>
        [DataMember]
        public string FriendlyName { get; set; }
        [DataMember]
        public ValueType FType { get; set; }
        /// <summary>
        /// Count(number of hits) that contribute to this facet-bin in the query-response. When a facet-bin is specified in query-input as a query-limit facet, the count property is set to the limit value.
        /// </summary>
        [DataMember]
        public long Count { get; set; }
        [DataMember]
        public string Unit { get; set; }
        /// <summary>
        /// For example, ID "f1", Name "Size" and FriendlyName "File size" give "f1:Size:File size",
        /// while an empty Name gives the ID alone.
        /// </summary>
        public override string ToString()
        {
            string toRet = ID;
            if (!string.IsNullOrEmpty(Name))
            {
                toRet = toRet + ":" + Name + ":" + FriendlyName;
            }
            return toRet;
        }

    }
    /// <summary>
    /// DataModel for the query-facet component of a query input, a Query Facet corresponds to a query endpoint(server, entity from a set) based on the Facet name, and attenuates the query on one of its bins depending on which option(bin) is present and if data-sub-matches some value in the collection of possible value restrictions in the set of bins, limits any results pertinent to the facet-bin to a count specified in a facet bin.
    /// </summary>
    [DataContract]
    public class IRQueryFacet
    {
        protected IRFacet facetInfo;
        /// <summary>
        /// Order of results per endpoint
        /// </summary>
        protected OrderingStyle resultOrdering;
        /// <summary>
        /// Facet op i.e. the facet-entity is applied on facet-bins in a AND/OR (bind operator)) fashion, essential for AND-ing depending on selected operator
        /// </summary>
        protected IRBooleanOperator op;
        /// <summary>
        /// Both constructors build their own IRFacet, so an empty name or null type throws here
        /// too.
        /// </summary>
        public IRQueryFacet(string paramName, ValueType paramFtype, OrderingStyle paramOrderingStyle, IRBooleanOperator paramBoolOp)
        {
            this.resultOrdering = paramOrderingStyle;
            this.op = paramBoolOp;
            this.FacetInfo = new IRFacet(paramName, paramFtype);
        }
        public IRQueryFacet(string paramName, ValueType paramFtype)
        {
            // Defaults used when no ordering or operator is given: OrderingStyle.None and FTOr.
            this.resultOrdering = OrderingStyle.None;
            this.op = IRBooleanOperator.FTOr;
            this.FacetInfo = new IRFacet(paramName, paramFtype);
        }
        /// <summary>
        /// Shares the source's IRFacet instance instead of copying it, so bins added through one
        /// query facet appear in the other. A null argument leaves facetInfo null, and the name and
        /// ID properties then return empty strings.
        /// </summary>
        public IRQueryFacet(IRQueryFacet paramQueryFacet)
        {
            if (paramQueryFacet != null)
            {
                if(paramQueryFacet.FacetInfo != null)
                {
                    this.FacetInfo = paramQueryFacet.FacetInfo;
                }
                this.resultOrdering = paramQueryFacet.resultOrdering;
                this.op = paramQueryFacet.BoolOp;
            }
        }
        /// <summary>
        /// Read-only view of the wrapped facet's ID, empty when no facet is attached.
        /// </summary>
        [DataMember]
        public string ID
        {
            get
            {
                if(facetInfo != null)
                {
                    return facetInfo.ID;
                }
                return string.Empty;
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }
        [DataMember]
        public string Name
        {
            get
            {
                if (facetInfo != null)
                {
                    return facetInfo.Name;
                }
                return string.Empty;
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }
        [DataMember]
        public string FriendlyName
        {
            get
            {
                if (facetInfo != null)
                {
                    return facetInfo.FriendlyName;
                }
                return string.Empty;
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }
        [DataMember]
        public IRFacet FacetInfo { get { return facetInfo; } set { facetInfo = value; } }
        /// <summary>
        /// These private lookups forward to IRFacet and return null when no facet is attached or
        /// no bin matches.
        /// </summary>
        IRFacetBin GetFacetBinByID(string id)
        {
            if(facetInfo != null)
            {
                return facetInfo.GetFacetBinByID(id);
            }
            return null;
        }
        IRFacetBin GetFacetBinByName(string name)
        {
            if(facetInfo != null)
            {
                return facetInfo.GetFacetBinByName(name);
            }
            return null;
        }
        IRFacetBin GetFacetBinByFriendlyName(string name)
        {
            // Tests the FacetInfo property, which returns the same field the next line
            // dereferences.
            if(FacetInfo != null)
            {
                return facetInfo.GetFacetBinByFriendlyName(name);
            }
            return null;
        }
        [DataMember]
        public OrderingStyle ResultOrdering { get { return resultOrdering; } set { resultOrdering = value; } }
        [DataMember]
        public IRBooleanOperator BoolOp { get { return op; } set { this.op = value; } }

        /// <summary>
        /// Empty when no facet is attached, otherwise the facet's own ToString text.
        /// </summary>
        public override string ToString()
        {
            string toRet = string.Empty;
            if(facetInfo != null)
            {
                toRet = facetInfo.ToString();
            }
            return toRet;
        }
    }
}
