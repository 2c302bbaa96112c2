using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Pelvevel.InfoRetrieval;

using Pelvevel.InfoRetrieval.Search.Utils;

namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// This class defines the Facet over whom the query refinement occurs.
    /// It contains a specific bin (bucket) and the ordering style.
    /// </summary>
    [DataContract]
    public class IRResultFacet
    {
        protected OrderingStyle appliedOrdering;
        protected double score = 0.0;

        /// <summary>
        /// Creates a Facet with the Field FacetInfo
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="paramFtype"></param>
        public IRResultFacet(string paramName, ValueType paramFtype)
        {
            FacetInfo = new IRFacet(paramName, paramFtype);
        }

        /// <summary>
        /// Copy constructor 
        /// </summary>
        /// <param name="paramFacet"></param>
        public IRResultFacet(IRResultFacet paramFacet)
        {
            if (paramFacet != null && paramFacet.FacetInfo != null)
            {
                // Copy Constructor
                FacetInfo = paramFacet.FacetInfo;
                appliedOrdering = paramFacet.appliedOrdering;
                score = paramFacet.score;
            }
        }

        /// <summary>
        /// Gets a Fact bin by Id
        /// </summary>
        /// <param name="id">Fact mbr id</param>
        /// <returns>Fact mbr</returns>
        private IRFacetBin GetFacetBinByID(string id)
        {
            if (FacetInfo != null)
            {
                return FacetInfo.GetFacetBinByID(id);
            }

            return null;
        }

        /// <summary>
        /// Gets the IRFacet bin for a facet name
        /// </summary>
        /// <param name="name">Name of the Fact</param>
        /// <returns> Fact mbr</returns>
        private IRFacetBin GetFacetBinByName(string name)
        {
            if (FacetInfo != null)
            {
                return FacetInfo.GetFacetBinByName(name);
            }

            return null;
        }

        /// <summary>
        /// Gets the IRFacet bin for a facet name
        /// </summary>
        /// <param name="name">Name of the Fact</param>
        /// <returns> Fact mbr</returns>
        private IRFacetBin GetFacetBinByFriendlyName(string name)
        {
            if (FacetInfo != null)
            {
                return FacetInfo.GetFacetBinByFriendlyName(name);
            }

            return null;
        }

        /// <summary>
        /// This is the Facet that is sent to the engine. 
        /// This contains the appropriate bin specified.
        /// </summary>
        [DataMember]
        public IRFacet FacetInfo { get; set; }

        /// <summary>
        /// This specifies the style in which the order should occur.
        ///  Can order by Alpha asc/desc or by facet including atomic facets (tags and auto props)
        /// </summary>
        [DataMember]
        public OrderingStyle AppliedOrdering
        {
            get
            {
                return appliedOrdering;
            }
            set
            {
                appliedOrdering = value;
            }
        }

        /// <summary>
        /// Delegating method to get the Fact ID
        /// </summary>
        [DataMember]
        public string ID
        {
            get
            {
                if (FacetInfo != null)
                {
                    return FacetInfo.ID;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }

        /// <summary>
        /// Delegating method to get the Fact name
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                if (FacetInfo != null)
                {
                    return FacetInfo.Name;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }

        /// <summary>
        /// Delegating method to get the Fact FriendlyName
        /// </summary>
        [DataMember]
        public string FriendlyName
        {
            get
            {
                if (FacetInfo != null)
                {
                    return FacetInfo.FriendlyName;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Restored through FacetInfo; the serializer needs a setter to accept the member
            private set { }
        }

        /// <summary>
        /// Score of the Fact
        /// </summary>
        [DataMember]
        public double Score
        {
            get
            {
                return score;
            }
            set
            {
                score = value;
            }
        }

        /// <summary>
        /// Helper ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var value = string.Empty;
            if (FacetInfo != null)
            {
                value = FacetInfo.ToString();
            }
            return value;
        } 
    }

    /// <summary>
    /// This class maintains query refinement information.
    /// This includes list of Facets to refine by, the boolean operator
    /// for the Facets, 
    /// </summary>
    [DataContract]
    public class IRQueryRefinement
    {
        /// <summary>
        /// Creates a QueryRefinement with an ID.
        /// 
        /// </summary>
        /// <param name="id">Continuation ID</param>
        public IRQueryRefinement(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                 throw new Exception("Null/Empty Identifier for QueryRefinement Object");
            }

            refinementInfo = new DataGroup();
            ID = id;
            FacetOperator = IRBooleanOperator.FTAnd;
            ResultOrdering = OrderingStyle.None;
            facets = new HashSet<IRQueryFacet>(new IRQueryFacetComparer());
        }

        /// <summary>
        /// Copy constructor: a refinement of its own over the same facets and refinement data,
        /// so each search context can carry its own EngineID.
        /// </summary>
        /// <param name="refinement">The refinement to copy</param>
        public IRQueryRefinement(IRQueryRefinement refinement) : this(refinement.ID)
        {
            AddFacets(refinement.facets);
            ResultOrdering = refinement.ResultOrdering;
            FacetOperator = refinement.FacetOperator;
            EngineID = refinement.EngineID;
            OrigQueryString = refinement.OrigQueryString;
            refinementInfo = refinement.refinementInfo;
        }

        /// <summary>
        /// QR Continuation ID
        /// It is the one obtained by the CI Service 
        /// used to locate a possible query refinement
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// List of QRFacets to form refinement over
        /// </summary>
        [DataMember]
        public ICollection<IRQueryFacet> Facets
        {
            get
            {
                return facets;
            }
            set
            {
                // Use Add to ensure no nulls
                AddFacets(value);
            }
        }

        /// <summary>
        /// Adds the list of Query Facets to the query refinement
        /// </summary>
        /// <param name="paramFacets">List of Query Facets</param>
        public void AddFacets(ICollection<IRQueryFacet> paramFacets)
        {
            if (paramFacets != null)
            {
                if (facets == null)
                {
                    facets = new HashSet<IRQueryFacet>(new IRQueryFacetComparer());
                }

                foreach(IRQueryFacet facet in paramFacets)
                {
                    facets.Add(facet);
                }
            }
        }

        /// <summary>
        /// Adds a QR Facet to the the Query refinement.
        /// </summary>
        /// <param name="paramFacet"></param>
        public void AddFacet(IRQueryFacet paramFacet)
        {
            if (paramFacet != null)
            {
                if (facets == null)
                {
                    facets = new HashSet<IRQueryFacet>(new IRQueryFacetComparer());
                }

                facets.Add(paramFacet);
            }
        }

        /// <summary>
        /// Get the QRFacet with a particular name.
        /// </summary>
        /// <param name="paramName">Name of the Query Facet</param>
        /// <returns>QRFacet</returns>
        public IRQueryFacet GetFacetByName(string paramName)
        {
            if(!string.IsNullOrEmpty(paramName))
            {
                return facets.FirstOrDefault(facet => (string.Compare(facet.Name, paramName)) == 0);
            }

            return null;
        }

        /// <summary>
        /// Gets the QRFacet by an ID from the colleciton
        /// </summary>
        /// <param name="paramId">The id of the facet to find.</param>
        /// <returns>QRFacet</returns>
        public IRQueryFacet GetFacetByID(string paramId)
        {
            if (!string.IsNullOrEmpty(paramId))
            {
               return facets.FirstOrDefault(facet => (string.Compare(facet.ID, paramId)) == 0);
            }

            return null;
        }

        /// <summary>
        /// Gets the QRFacet by Friendly Name from the colleciton
        /// </summary>
        /// <param name="paramId">The Friendly Name of the facet to find.</param>
        /// <returns>QRFacet</returns>
        public IRQueryFacet GetFacetByFriendlyName(string paramFriendlyName)
        {
            if (!string.IsNullOrEmpty(paramFriendlyName))
            {
                return facets.FirstOrDefault(facet => (string.Compare(facet.FriendlyName, paramFriendlyName)) == 0);
            }

            return null;
        }

        /// <summary>
        /// Removes a facet by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool RemoveFacetByID(string id)
        {
            bool ret = false;
            IRQueryFacet facet = GetFacetByID(id);
            if (facet != null  )
            {
                ret = facets.Remove(facet);
            }

            return ret;
        }

        /// <summary>
        /// Remove facet by Name
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool RemoveFacetByName(string paramName)
        {
            bool ret = false;
            IRQueryFacet facet = GetFacetByName(paramName);
            if (facet != null)
            {
                ret = facets.Remove(facet);
            }

            return ret;
        }

        /// <summary>
        /// Remove facet by Friendly Name
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool RemoveFacetByFriendlyName(string paramName)
        {
            bool ret = false;
            IRQueryFacet facet = GetFacetByFriendlyName(paramName);
            if (facet != null)
            {
                ret = facets.Remove(facet);
            }

            return ret;
        }

        /// <summary>
        /// The ordering of the results to follow with the QR
        /// </summary>
        [DataMember]
        public OrderingStyle ResultOrdering { get; set; }

        /// <summary>
        /// This is the Boolean Operator to follow for the Query refinement: AND/OR.
        /// </summary>
        [DataMember]
        public IRBooleanOperator FacetOperator { get; set; }

        /// <summary>
        /// The engine given by Index Profile which handled this request
        /// </summary>
        [DataMember]
        public string EngineID { get; set; }

        /// <summary>
        /// This is the original query sent to the engine.
        /// </summary>
        [DataMember]
        private string OrigQueryString { get; set; }

        /// <summary>
        /// Information required for query refinement
        /// Usually set by the Engine.
        /// Use AddInfoForQueryRefinement  and InfoForQueryRefinement
        /// </summary>
        // Engine parsed data for pagination continuation
        [DataMember]
        public object InfoForQueryRefinement
        {
            get
            {
                return refinementInfo;
            }
            set
            {
                refinementInfo = value as DataGroup;
            }
        }

        /// <summary>
        /// <see cref="IRQueryFacet"/> List of facets for query refinement
        /// </summary>
        // List of Query Facets for refinement
        protected HashSet<IRQueryFacet> facets = null;

        /// <summary>
        /// <see cref="DataGroup"/> Holder of information regarding the refinement
        /// </summary>
        protected DataGroup refinementInfo = null;
    }

    /// <summary>
    /// This class defines the ResultTransform
    /// This is similar to the QueryRefinement , but for results
    /// </summary>
    [DataContract]
    public class IRResultTransform
    {
        /// <summary>
        /// Creates a ResultTransform with a continuation ID
        /// </summary>
        /// <param name="id">Continuation ID</param>
        public IRResultTransform(string id)
        {
            AppliedOrdering = OrderingStyle.None;
            refinementInfo = new DataGroup();
            facets = new HashSet<IRResultFacet>(new IRResultFacetComparer());

            if (string.IsNullOrEmpty(id))
            {
                throw new Exception("Null/Empty Identifier for ResultTransform Object");
            }

            ID = id;
        }

        /// <summary>
        /// List of facets for result Transform continuation
        /// </summary>
        [DataMember]
        public ICollection<IRResultFacet> Facets
        {
            get
            {
               return facets;
            }
            set
            {
                // Use Add to ensure no nulls
                AddFacets(value);
            }
        }

        /// <summary>
        /// Adds the list of Query Facets to the query refinement
        /// </summary>
        /// <param name="paramFacets">List of Query Facets</param>
        public void AddFacets(ICollection<IRResultFacet> paramFacets)
        {
            if (paramFacets != null)
            {
                if (facets == null)
                {
                    facets = new HashSet<IRResultFacet>(new IRResultFacetComparer());
                }

                foreach (IRResultFacet facet in paramFacets)
                {
                    facets.Add(facet);
                }
            }
        }

        /// <summary>
        /// Adds a QR Facet to the the Query refinement.
        /// </summary>
        /// <param name="paramFacet"></param>
        public void AddFacet(IRResultFacet paramFacet)
        {
            if (paramFacet != null)
            {
                if (facets == null)
                {
                    facets = new HashSet<IRResultFacet>(new IRResultFacetComparer());
                }

                facets.Add(paramFacet);
            }
        }

        /// <summary>
        /// Get the QRFacet with a particular name.
        /// </summary>
        /// <param name="paramName">Name of the Query Facet</param>
        /// <returns>QRFacet</returns>
        public IRResultFacet GetFacetByName(string paramName)
        {
            if (!string.IsNullOrEmpty(paramName))
            {
                return facets.FirstOrDefault(facet => (string.Compare(facet.Name, paramName)) == 0);
            }

            return null;
        }

         /// <summary>
        /// Removes the facet with a particular name.
        /// </summary>
        /// <param name="paramName">Name of the Query Facet</param>
        public bool RemoveFacetByName(string paramName)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(paramName))
            {
                ret = facets.RemoveWhere(facet => (facet != null && !string.IsNullOrEmpty(facet.Name))
                                    && (string.Compare(facet.Name, paramName, true) == 0)) > 0;
            }

            return ret;
        }

        /// <summary>
        /// Gets the QRFacet by an ID from the colleciton
        /// </summary>
        /// <param name="paramId">The id of the facet to find.</param>
        /// <returns>QRFacet</returns>
        public IRResultFacet GetFacetByID(string paramId)
        {
            if (!string.IsNullOrEmpty(paramId))
            {
                return facets.FirstOrDefault(facet => (string.Compare(facet.ID, paramId)) == 0);
            }

            return null;
        }

        /// <summary>
        /// Gets the QRFacet by Friendly Name from the colleciton
        /// </summary>
        /// <param name="paramId">The Friendly Name of the facet to find.</param>
        /// <returns>QRFacet</returns>
        public IRResultFacet GetFacetByFriendlyName(string paramFriendlyName)
        {
            if (!string.IsNullOrEmpty(paramFriendlyName))
            {
                return facets.FirstOrDefault(facet => (string.Compare(facet.FriendlyName, paramFriendlyName)) == 0);
            }

            return null;
        }

        /// <summary>
        /// QR Continuation ID
        /// It is the one obtained by the CI Service 
        /// used to locate a possible query refinement
        /// </summary>
        [DataMember]
        public string ID { get; set; }

        /// <summary>
        /// The ordering of the results to follow with the QR
        /// </summary>
        [DataMember]
        public OrderingStyle AppliedOrdering { get; set; }

        /// <summary>
        /// This is the engine which is responsible for providing the refinement
        /// </summary>
        [DataMember]
        public string EngineID { get; set; }

        /// <summary>
        /// Information required for query refinement
        /// Usually set by the Engine.
        /// Use AddInfoForQueryRefinement  and InfoForQueryRefinement
        /// </summary>
        // Engine parsed data for pagination continuation
        [DataMember]
        public object InfoForQueryRefinement
        {
            get
            {
                return refinementInfo;
            }
            set
            {
                refinementInfo = value as DataGroup;
            }
        }

        // List of refinement facets
        protected HashSet<IRResultFacet> facets = null;

        // Refinement information from the engine
        protected DataGroup refinementInfo = null;
    }
}
