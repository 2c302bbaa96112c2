/*
 * Xunit tests for facets and query refinements. IRFacet stores its own re-stamped copies of the
 * bins it is given and looks them up by name, ID or friendly name. Query and result facets forward
 * their members to an inner facet. Refinements and result transforms add, find and remove facets
 * by those keys. DataGroup holds the refinement data, and several checks run after Wire.RoundTrip.
 */
using System;
using System.Collections.Generic;
using Pelvevel.InfoRetrieval;
using Xunit;
using ValueType = Pelvevel.InfoRetrieval.ValueType;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class FacetTests
    {
        [Fact]
        public void FacetStoresRestampedCopiesOfItsBins()
        {
            // The bin is built for a different facet and holds a null among its values.
            IRFacet facet = new IRFacet("Size", new ValueType());
            IRFacetBin bin = new IRFacetBin("other-facet", "Large") { friendlyName = "Big files" };
            bin.AddValues(new List<string> { "a", null, "b" });

            // AddFacetBin keeps a copy rather than the given bin. The copy gets a new ID and the
            // facet's ID as its FacetID, and its values lack the null. All three lookups then
            // return that stored copy.
            facet.AddFacetBin(bin);
            IRFacetBin stored = facet.GetFacetBinByName("Large");

            Assert.NotSame(bin, stored);
            Assert.NotEqual(bin.ID, stored.ID);
            Assert.Equal(facet.ID, stored.FacetID);
            Assert.Equal(new[] { "a", "b" }, stored.Vals);
            Assert.Same(stored, facet.GetFacetBinByID(stored.ID));
            Assert.Same(stored, facet.GetFacetBinByFriendlyName("Big files"));
        }

        [Fact]
        public void FacetCopyGetsItsOwnIDAndBins()
        {
            IRFacet facet = new IRFacet("Size", new ValueType());
            // The null in the list is skipped, so two bins are stored.
            facet.AddFacetBins(new List<IRFacetBin> { new IRFacetBin("f", "Large"), null, new IRFacetBin("f", "Small") });

            // A copied facet gets a new ID, and its bins are new objects stamped with that new ID.
            // Copying a copy of a facet with no bins still yields an empty, non-null Bins.
            IRFacet copy = new IRFacet(facet);

            Assert.NotEqual(facet.ID, copy.ID);
            Assert.Equal(2, copy.Bins.Count);
            Assert.Equal(copy.ID, copy.GetFacetBinByName("Small").FacetID);
            Assert.NotSame(facet.GetFacetBinByName("Small"), copy.GetFacetBinByName("Small"));

            IRFacet copyOfEmptyCopy = new IRFacet(new IRFacet(new IRFacet("Type", new ValueType())));
            Assert.Empty(copyOfEmptyCopy.Bins);
        }

        [Fact]
        public void BinLookupGivesNullForAMissingBinOrAnEmptyKey()
        {
            IRFacet facet = new IRFacet("Size", new ValueType());
            facet.AddFacetBin(new IRFacetBin("f", "Large"));

            // A lookup with no matching bin returns null rather than throwing, including a
            // friendly-name lookup with an empty string.
            Assert.Null(facet.GetFacetBinByName("Small"));
            Assert.Null(facet.GetFacetBinByID("no-such-id"));
            Assert.Null(facet.GetFacetBinByFriendlyName("Small files"));
            Assert.Null(facet.GetFacetBinByFriendlyName(""));
        }

        [Fact]
        public void FacetsAndBinsNeedNames()
        {
            // An empty bin name, setting FacetID to an empty string, an empty facet name and a
            // null ValueType each throw System.Exception itself.
            Assert.Throws<Exception>(() => new IRFacetBin("f", ""));
            Assert.Throws<Exception>(() => new IRFacetBin("f", "Large").FacetID = "");
            Assert.Throws<Exception>(() => new IRFacet("", new ValueType()));
            Assert.Throws<Exception>(() => new IRFacet("Size", null));
        }

        [Fact]
        public void QueryAndResultFacetsForwardToTheirFacet()
        {
            // ID and FriendlyName on the query facet read through its FacetInfo. The copy
            // constructors share the same FacetInfo object and keep ordering, boolean operator,
            // name and score. A copy made from null has an empty name or ID instead of throwing.
            IRQueryFacet queryFacet = new IRQueryFacet("Size", new ValueType(), OrderingStyle.Descending, IRBooleanOperator.FTAnd);
            queryFacet.FacetInfo.FriendlyName = "File size";
            IRResultFacet resultFacet = new IRResultFacet("Type", new ValueType()) { Score = 0.5 };

            IRQueryFacet queryCopy = new IRQueryFacet(queryFacet);
            IRResultFacet resultCopy = new IRResultFacet(resultFacet);

            Assert.Equal(queryFacet.FacetInfo.ID, queryFacet.ID);
            Assert.Equal("File size", queryFacet.FriendlyName);
            Assert.Same(queryFacet.FacetInfo, queryCopy.FacetInfo);
            Assert.Equal(OrderingStyle.Descending, queryCopy.ResultOrdering);
            Assert.Equal(IRBooleanOperator.FTAnd, queryCopy.BoolOp);
            Assert.Equal("Type", resultCopy.Name);
            Assert.Equal(0.5, resultCopy.Score);
            Assert.Equal(string.Empty, new IRQueryFacet((IRQueryFacet)null).Name);
            Assert.Equal(string.Empty, new IRResultFacet((IRResultFacet)null).ID);
        }

        [Fact]
        public void QueryAndResultFacetsSurviveTheWire()
        {
            IRQueryFacet queryFacet = new IRQueryFacet("Size", new ValueType(), OrderingStyle.Descending, IRBooleanOperator.FTAnd);
            queryFacet.FacetInfo.AddFacetBin(new IRFacetBin("f", "Large"));

            // After the trip the query facet keeps its ID and ordering, and its bin's FacetID
            // still matches that ID.
            IRQueryFacet wiredQuery = Wire.RoundTrip(queryFacet);
            IRResultFacet wiredResult = Wire.RoundTrip(new IRResultFacet("Type", new ValueType()) { Score = 0.5 });

            Assert.Equal(queryFacet.ID, wiredQuery.ID);
            Assert.Equal(OrderingStyle.Descending, wiredQuery.ResultOrdering);
            Assert.Equal(wiredQuery.ID, wiredQuery.FacetInfo.GetFacetBinByName("Large").FacetID);
            Assert.Equal("Type", wiredResult.Name);
            Assert.Equal(0.5, wiredResult.Score);
        }
    }

    public class QueryRefinementTests
    {
        [Fact]
        public void RefinementAddsFindsAndRemovesFacets()
        {
            IRQueryRefinement refinement = new IRQueryRefinement("q1");
            IRQueryFacet size = new IRQueryFacet("Size", new ValueType());
            size.FacetInfo.FriendlyName = "File size";
            IRQueryFacet type = new IRQueryFacet("Type", new ValueType());

            // Adding the size facet a second time leaves two facets. Removing it by friendly name
            // makes the later removal by name return false. Removing the type facet by ID then
            // leaves the list empty.
            refinement.AddFacets(new List<IRQueryFacet> { size, type });
            refinement.AddFacet(size);

            Assert.Equal(2, refinement.Facets.Count);
            Assert.Same(size, refinement.GetFacetByName("Size"));
            Assert.Same(type, refinement.GetFacetByID(type.ID));
            Assert.Same(size, refinement.GetFacetByFriendlyName("File size"));
            Assert.Null(refinement.GetFacetByName("Missing"));
            Assert.True(refinement.RemoveFacetByFriendlyName("File size"));
            Assert.False(refinement.RemoveFacetByName("Size"));
            Assert.True(refinement.RemoveFacetByID(type.ID));
            Assert.Empty(refinement.Facets);
        }

        [Fact]
        public void ResultTransformAddsFindsAndRemovesFacets()
        {
            IRResultTransform transform = new IRResultTransform("q1");
            IRResultFacet size = new IRResultFacet("Size", new ValueType());
            size.FacetInfo.FriendlyName = "File size";
            IRResultFacet type = new IRResultFacet("Type", new ValueType());

            // RemoveFacetByName matches "SIZE" to "Size" regardless of case, and a second removal
            // returns false. On a new transform with no facets, lookup gives null and removal
            // gives false.
            transform.AddFacets(new List<IRResultFacet> { size, type });

            Assert.Same(size, transform.GetFacetByName("Size"));
            Assert.Same(type, transform.GetFacetByID(type.ID));
            Assert.Same(size, transform.GetFacetByFriendlyName("File size"));
            Assert.Null(transform.GetFacetByName("Missing"));
            Assert.Null(transform.GetFacetByID("missing"));
            Assert.Null(transform.GetFacetByFriendlyName("Missing"));
            Assert.True(transform.RemoveFacetByName("SIZE"));
            Assert.False(transform.RemoveFacetByName("Size"));
            Assert.Same(type, Assert.Single(transform.Facets));
            Assert.Null(new IRResultTransform("q2").GetFacetByName("Size"));
            Assert.False(new IRResultTransform("q2").RemoveFacetByName("Size"));
        }

        [Fact]
        public void TransformAndItsDataSurviveTheWire()
        {
            IRResultTransform transform = new IRResultTransform("q1");
            transform.AddFacet(new IRResultFacet("Size", new ValueType()));
            ((DataGroup)transform.InfoForQueryRefinement).AddInfoForQueryRefinement("cursor", "next", "abc", null);

            // DataGroup is passed alongside the transform, and its stored bag's Data is read back
            // after the trip.
            IRResultTransform wired = Wire.RoundTrip(transform, typeof(DataGroup));

            Assert.Equal("Size", Assert.Single(wired.Facets).Name);
            Assert.Equal("abc", Assert.Single(((DataGroup)wired.InfoForQueryRefinement).InfoForQueryRefinement).Data);
        }

        [Fact]
        public void RefinementsNeedAnID()
        {
            // An empty or null ID makes either constructor throw System.Exception.
            Assert.Throws<Exception>(() => new IRQueryRefinement(""));
            Assert.Throws<Exception>(() => new IRResultTransform(null));
        }

        [Fact]
        public void DataGroupHoldsRefinementData()
        {
            IRQueryRefinement refinement = new IRQueryRefinement("q1");
            DataGroup data = (DataGroup)refinement.InfoForQueryRefinement;

            // The entries with an empty id or with null data are skipped, so one bag remains.
            // Assigning a value that is not a DataGroup makes the getter return null.
            data.AddInfoForQueryRefinement("cursor", "next", "abc", null);
            data.AddInfoForQueryRefinement("", "skipped", "x", null);
            data.AddInfoForQueryRefinement("empty", "skipped", null, null);

            DataBag bag = Assert.Single(data.InfoForQueryRefinement);
            Assert.Equal("cursor", bag.ID);
            Assert.Equal("abc", bag.Data);
            refinement.InfoForQueryRefinement = "not a data group";
            Assert.Null(refinement.InfoForQueryRefinement);
        }
    }
}
