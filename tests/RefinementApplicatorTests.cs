/*
 * Tests the abstract bases AIRQueryRefinementApplicator and AIRResultXformRetriever through
 * minimal subclasses that count calls. Applicator builds its refined query from the number of
 * attached facets and counts its builds, which shows when the base class reuses a refined query.
 * Retriever returns a settable IRResultTransform and counts fetches, which shows that facet
 * lookups fetch the transform every time.
 */
using System.Collections.Generic;
using Pelvevel.InfoRetrieval;
using Xunit;
using ValueType = Pelvevel.InfoRetrieval.ValueType;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class RefinementApplicatorTests
    {
        private class Applicator : AIRQueryRefinementApplicator
        {
            public int Builds;

            public Applicator(string queryID) : base(queryID) { }

            /// <summary>
            /// refinedQuery and refinement are base-class members: the override fills the first
            /// from the facet count of the second.
            /// </summary>
            public override bool ApplyQueryRefinement()
            {
                Builds++;
                refinedQuery = "refined by " + refinement.Facets.Count;
                return true;
            }
        }

        private class Retriever : AIRResultXformRetriever
        {
            public IRResultTransform Transform;
            public int Fetches;

            public Retriever() : base("req-1", "engine-1") { }

            public override bool PopulateFacets() { return true; }

            public override IRResultTransform GetResultTransform()
            {
                Fetches++;
                return Transform;
            }
        }

        [Fact]
        public void ApplicatorBuildsOnceUntilItsFacetsChange()
        {
            Applicator applicator = new Applicator("q1");
            IRQueryFacet size = new IRQueryFacet("Size", new ValueType());
            size.FacetInfo.FriendlyName = "File size";
            IRQueryFacet type = new IRQueryFacet("Type", new ValueType());
            IRQueryFacet owner = new IRQueryFacet("Owner", new ValueType());

            Assert.True(applicator.AttachFacet(size));
            Assert.True(applicator.AttachFacets(new List<IRQueryFacet> { type, owner }));
            // Two requests after three attaches lead to a single build, so the second call reuses
            // the text already built.
            Assert.Equal("refined by 3", applicator.GetRefinedQuery());
            Assert.Equal("refined by 3", applicator.GetRefinedQuery());
            Assert.Equal(1, applicator.Builds);
            Assert.True(applicator.DetachFacetByID(type.ID));
            Assert.True(applicator.DetachFacetByName("Owner"));
            // Facets can be detached by ID, by name, or by the FriendlyName set on FacetInfo;
            // after that change the next request builds again, giving 'refined by 0' and a build
            // count of 2.
            Assert.True(applicator.DetachFacetByFriendlyName("File size"));

            Assert.Equal("refined by 0", applicator.GetRefinedQuery());
            Assert.Equal(2, applicator.Builds);
            Assert.Empty(applicator.GetIRQueryRefinement().Facets);
        }

        [Fact]
        public void ApplicatorReportsWhatItCouldNotDo()
        {
            Applicator applicator = new Applicator("q1");

            // Null input and unknown keys, including an empty friendly name, give false rather
            // than throwing.
            Assert.False(applicator.AttachFacet(null));
            Assert.False(applicator.AttachFacets(null));
            Assert.False(applicator.DetachFacetByID("missing"));
            Assert.False(applicator.DetachFacetByName("missing"));
            Assert.False(applicator.DetachFacetByFriendlyName(""));
        }

        [Fact]
        public void RetrieverAnswersFromItsSubclassTransform()
        {
            Retriever retriever = new Retriever();
            // While Transform is still null, a lookup returns null instead of throwing; this
            // counts as the first fetch.
            Assert.Null(retriever.GetFacetByName("Size"));

            retriever.Transform = new IRResultTransform("q1");
            IRResultFacet size = new IRResultFacet("Size", new ValueType());
            retriever.Transform.AddFacet(size);

            Assert.Same(size, retriever.GetFacetByName("Size"));
            Assert.Same(size, retriever.GetFacetByID(size.ID));
            Assert.Same(size, Assert.Single(retriever.GetFacets()));
            // One fetch for each of the four lookups (the null one at the start, then by name, by
            // ID and the full list) shows that no transform is kept between calls.
            Assert.Equal(4, retriever.Fetches);
        }
    }
}
