/*
 * Equality comparers for hash-based collections of facets, criteria and criteria groups. The facet
 * comparers count two items equal when any one of ID, Name or friendly name matches, but only if
 * both carry a non-empty ID and Name; the criteria and group comparers match on identifiers, with
 * group names as a further or fallback key.
 */
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval.Search.Utils
{   
    class IRFacetBinComparer : IEqualityComparer<IRFacetBin>        
    {
        /// <summary>
        /// ID is compared case-sensitively here, unlike in the case-insensitive query and result
        /// facet comparers. Example: bins with IDs 1 and 2 that are both named size are equal; a
        /// bin with an empty Name equals nothing, not even itself.
        /// </summary>
        public bool Equals(IRFacetBin lhs, IRFacetBin rhs)
        {
            if (lhs != null && rhs != null && !string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID) && !string.IsNullOrEmpty(lhs.Name) && !string.IsNullOrEmpty(rhs.Name))
            {
                return (0 == string.Compare(lhs.ID, rhs.ID, false)
                       || (0 == string.Compare(lhs.Name, rhs.Name)
                        || (0 == string.Compare(lhs.friendlyName, rhs.friendlyName))));
            }
            return false;
        }

        public int GetHashCode(IRFacetBin obj)
        {
            if (obj == null)
                return GetHashCode();
            return obj.ToString().GetHashCode();
        }
    }

    class IRQueryFacetComparer : IEqualityComparer<IRQueryFacet>
    {
        /// <summary>
        /// Example: IDs q1 and Q1 match because all three comparisons ignore case.
        /// </summary>
        public bool Equals(IRQueryFacet lhs, IRQueryFacet rhs)
        {
            if (lhs != null && rhs != null && !string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID) && !string.IsNullOrEmpty(lhs.Name) && !string.IsNullOrEmpty(rhs.Name))
            {
                return (0 == string.Compare(lhs.ID, rhs.ID, true)
                       || (0 == string.Compare(lhs.Name, rhs.Name, true)
                        || (0 == string.Compare(lhs.FriendlyName, rhs.FriendlyName,true))));
            }
            return false;
        }

        public int GetHashCode(IRQueryFacet obj)
        {
            if (obj == null)
                return GetHashCode();
            return obj.ToString().GetHashCode();
        }
    }

    class IRResultFacetComparer : IEqualityComparer<IRResultFacet>
    {
        public bool Equals(IRResultFacet lhs, IRResultFacet rhs)
        {
            if (lhs != null && rhs != null && !string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID) && !string.IsNullOrEmpty(lhs.Name) && !string.IsNullOrEmpty(rhs.Name))
            {
                return (0 == string.Compare(lhs.ID, rhs.ID, true)
                       || (0 == string.Compare(lhs.Name, rhs.Name, true)
                        || (0 == string.Compare(lhs.FriendlyName, rhs.FriendlyName, true))));
            }
            return false;
        }

        public int GetHashCode(IRResultFacet obj)
        {
            if (obj == null)
                return GetHashCode();
            return obj.ToString().GetHashCode();
        }
    }


    class IRSearchCriteriaComparer : IEqualityComparer<IRSearchCriteria>
    {
        public bool Equals(IRSearchCriteria lhs, IRSearchCriteria rhs)
        {
            // An empty or null Identifier on either side makes the pair unequal; otherwise a
            // case-sensitive match decides.
            if (lhs != null && rhs != null && !string.IsNullOrEmpty(lhs.Identifier) && !string.IsNullOrEmpty(rhs.Identifier))
            {
                return (0 == string.Compare(lhs.Identifier, rhs.Identifier, false));
            }
            return false;
        }

        public int GetHashCode(IRSearchCriteria obj)
        {
            if (obj == null)
                return GetHashCode();
            return obj.GetHashCode();
        }
    }
   
    public class CriteriaGroupComparer : IEqualityComparer<IRFilterCriteriaGroup>
    {
        /// <summary>
        /// When both sides have a GroupingName, names and IDs must both match; otherwise IDs alone
        /// decide. Example: groups A/1 and A/2 differ, while two groups with no name and ID 1 are
        /// equal; an empty ID never matches.
        /// </summary>
        public bool Equals(IRFilterCriteriaGroup lhs, IRFilterCriteriaGroup rhs)
        {           
             if (lhs == null || rhs == null)
                return false;
             if (!string.IsNullOrEmpty(lhs.GroupingName) && !string.IsNullOrEmpty(rhs.GroupingName))
             {
                 return (0 == string.Compare(lhs.GroupingName, rhs.GroupingName, false)
                         && (!string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID) && (0 == string.Compare(lhs.ID, rhs.ID, false))));
             }
             else
                 return !string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID) && (0 == string.Compare(lhs.ID, rhs.ID, false));
        }

        public int GetHashCode(IRFilterCriteriaGroup op)
        {
            if (op != null)
                return op.GetHashCode();
            return System.DateTime.UtcNow.ToString().GetHashCode();
        }
    }

    public class CriteriaGroupBinderComparer : IEqualityComparer<CriteriaGroupBinder>
    {
        /// <summary>
        /// Non-empty IDs on both sides decide alone, ignoring case. Otherwise the binders are equal
        /// if either GroupName is empty or the names match ignoring case, so a binder lacking both
        /// ID and GroupName equals any non-null binder.
        /// </summary>
        public bool Equals(CriteriaGroupBinder lhs, CriteriaGroupBinder rhs)
        {
            if (lhs == null || rhs == null)
                return false;

            if (!string.IsNullOrEmpty(lhs.ID) && !string.IsNullOrEmpty(rhs.ID))
                return (0 == string.Compare(lhs.ID, rhs.ID, true));            
            else
                return (string.IsNullOrEmpty(lhs.GroupName) || string.IsNullOrEmpty(rhs.GroupName) || (0 == string.Compare(lhs.GroupName, rhs.GroupName, true)));            
        }

        /// <summary>
        /// Delegates to the binder's own GetHashCode; a null argument gets this comparer's hash.
        /// </summary>
        public int GetHashCode(CriteriaGroupBinder op)
        {
            if (op != null)
                return op.GetHashCode();
            return GetHashCode();
        }
    }
}
