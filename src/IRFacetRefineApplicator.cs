/*
 * Provides base classes for refining queries and reading result transforms. The refinement
 * applicator owns an IRQueryRefinement keyed by query ID, attaches and detaches facets on it, and
 * builds its refined query lazily through the subclass's ApplyQueryRefinement. The transform
 * retriever fetches an IRResultTransform from its subclass when it needs one and answers facet
 * lookups from it.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Pelvevel.InfoRetrieval
{
	public abstract class AIRQueryRefinementApplicator : IIRQueryRefinementApplicator
	{
		/// <summary>
		/// Null until ApplyQueryRefinement sets it. Attaching or detaching facets clears it, so
		/// GetRefinedQuery builds the query again after the facets change.
		/// </summary>
		protected object refinedQuery;

		protected IRQueryRefinement refinement;

		/// <summary>
		/// Both constructors throw on a null or empty ID, so refinement is never null after
		/// construction.
		/// </summary>
		public AIRQueryRefinementApplicator(string queryID)
		{
			if(string.IsNullOrEmpty(queryID))
			{
				throw new Exception( "Null/empty query ID passed to the QueryRefinementApplicator" );
			}

			refinement = new IRQueryRefinement(queryID);
		}

		public AIRQueryRefinementApplicator(IRQueryRefinement qRefinement)
		{
			if( (qRefinement == null) || string.IsNullOrEmpty(qRefinement.ID) )
			{
				throw new Exception( "Null/empty QueryRefinement/query ID passed to the QueryRefinementApplicator" );
			}

			refinement = qRefinement;
		}

		#region add/remove methods
		/// <summary>
		/// Attach returns true once the facets were handed to the refinement; each Detach returns
		/// what the refinement's Remove call returned.
		/// </summary>
		public virtual bool AttachFacet(IRQueryFacet facet)
		{
			if((facet == null)||(refinement == null))
			{
				return false;
			}

			refinement.AddFacet(facet);
			refinedQuery = null;

			return true;
		}

		public virtual bool AttachFacets(ICollection<IRQueryFacet> facets)
		{
			if((facets == null)||(refinement == null))
			{
				return false;
			}

			refinement.AddFacets(facets);
			refinedQuery = null;

			return true;
		}

		public virtual bool DetachFacetByID(string facetID)
		{
			bool bSucceded = false;

			if(refinement != null)
				bSucceded = refinement.RemoveFacetByID(facetID);

			if(bSucceded)
				refinedQuery = null;

			return bSucceded;
		}

		public virtual bool DetachFacetByName(string facet)
		{
			bool bSucceded = false;

			if(refinement != null)
				bSucceded = refinement.RemoveFacetByName(facet);

			if(bSucceded)
				refinedQuery = null;

			return bSucceded;
		}

		public virtual bool DetachFacetByFriendlyName(string facet)
		{
			bool bSucceded = false;

			if(refinement != null)
				bSucceded = refinement.RemoveFacetByFriendlyName(facet);

			if(bSucceded)
				refinedQuery = null;

			return bSucceded;
		}
		#endregion add/remove methods

		public virtual IRQueryRefinement GetIRQueryRefinement()
		{
			return refinement;
		}

		public virtual object GetRefinedQuery()
		{
			// If ApplyQueryRefinement leaves refinedQuery null, every call runs it again and
			// returns null.
			if(refinedQuery == null)
				ApplyQueryRefinement();

			return refinedQuery;
		}

		public abstract bool ApplyQueryRefinement();
	}

	public abstract class AIRResultXformRetriever : IIRResultXformRetriever
	{
		protected IRResultTransform resultTransformation;
		/// <summary>
		/// Never set by this class; unless a subclass sets it to true, every facet lookup calls
		/// GetResultTransform again.
		/// </summary>
		protected bool bFetchedResultTransformation;

		protected string queryReqID;
		protected string engineID;

		/// <summary>
		/// Stores both IDs as given, without validation.
		/// </summary>
		public AIRResultXformRetriever(string paramSearchReqID, string paramEngineID)
		{
			queryReqID = paramSearchReqID;
			engineID = paramEngineID;
		}

		public abstract bool PopulateFacets();
		public abstract IRResultTransform GetResultTransform();

		public virtual ICollection<IRResultFacet> GetFacets()
		{
			if(resultTransformation == null || !bFetchedResultTransformation)
			{
				// A null transform overwrites any earlier one and makes the lookup return null
				// instead of using a stale transform.
				resultTransformation = GetResultTransform();
				if(resultTransformation == null)
					return null;
			}

			return resultTransformation.Facets;
		}

		public virtual IRResultFacet GetFacetByID(string facetID)
		{
			if(resultTransformation == null || !bFetchedResultTransformation)
			{
				resultTransformation = GetResultTransform();
				if(resultTransformation == null)
					return null;
			}

			return resultTransformation.GetFacetByID(facetID);
		}

		public virtual IRResultFacet GetFacetByName(string paramFacet)
		{
			if(resultTransformation == null || !bFetchedResultTransformation)
			{
				resultTransformation = GetResultTransform();
				if(resultTransformation == null)
					return null;
			}

			return resultTransformation.GetFacetByName(paramFacet);
		}

		public virtual IRResultFacet GetFacetByFriendlyName(string paramFacet)
		{
			if(resultTransformation == null || !bFetchedResultTransformation)
			{
				resultTransformation = GetResultTransform();
				if(resultTransformation == null)
					return null;
			}

			return resultTransformation.GetFacetByFriendlyName(paramFacet);
		}
		
	}
}
