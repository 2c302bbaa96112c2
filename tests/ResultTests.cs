/*
 * Tests that turn raw field/value pairs into search result items, plus the result containers and
 * the results-manager proxy. FieldPairs and TextRetriever play the caller's side:
 * FieldToResultAccumulator walks the pairs and reads each value through the retriever as a string,
 * number or date, filling one GResultItem per BuildItem call. Further tests check that the result
 * containers come with their nested responses already built, and that ASearchResultsManagerProxy
 * forwards name, ID and context to its manager or falls back to defaults when it has none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DM2ContentIndexingMsg;
using DM2WebLib.Utils;
using Pelvevel.InfoRetrieval;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class ResultItemTests
    {
        /// <summary>
        /// The caller's side of FieldToResultAccumulator: field/value pairs and a retriever that
        /// reads the current value as each type.
        /// </summary>
        private class FieldPairs : IFieldEnumerator
        {
            private readonly string[,] pairs;
            /// <summary>
            /// The index starts before the first row, so the first MoveNext moves to row 0, as
            /// IEnumerator expects; both Current getters read columns of that row.
            /// </summary>
            private int index = -1;

            public FieldPairs(string[,] pairs)
            {
                this.pairs = pairs;
            }

            public string CurrentField { get { return pairs[index, 0]; } }
            public string CurrentFieldVal { get { return pairs[index, 1]; } }
            public object Current { get { return CurrentField; } }
            public bool MoveNext() { return ++index < pairs.GetLength(0); }
            public void Reset() { index = -1; }
        }

        private class TextRetriever : IFieldRetrievalStrategy
        {
            private string value;

            public string FieldValue { set { this.value = value; } }
            /// <summary>
            /// A value counts as set once a non-null string has been assigned; each FieldAs getter
            /// parses it with the invariant culture, so a malformed value throws FormatException.
            /// </summary>
            public bool IsInit { get { return value != null; } }
            public string FieldAsString { get { return value; } }
            public int FieldAsInt { get { return int.Parse(value, CultureInfo.InvariantCulture); } }
            public long FieldAsLong { get { return long.Parse(value, CultureInfo.InvariantCulture); } }
            public long FieldAsInt64 { get { return FieldAsLong; } }
            public ulong FieldAsUlong { get { return ulong.Parse(value, CultureInfo.InvariantCulture); } }
            public double FieldAsDouble { get { return double.Parse(value, CultureInfo.InvariantCulture); } }
            public DateTime FieldAsDateTime { get { return DateTime.Parse(value, CultureInfo.InvariantCulture); } }
        }

        [Fact]
        public void AccumulatorBuildsOneItemFromFieldPairs()
        {
            // Client ids are turned into names through ClientNameUtil, so id 7 is registered
            // before the build; in the next test the unregistered id 99 gives an empty name.
            ClientNameUtil.setClientName(7, "fileserver01");
            FieldToResultAccumulator accumulator = new FieldToResultAccumulator(new TextRetriever());

            // The last pair has an empty field name, and the build still succeeds.
            Assert.True(accumulator.BuildItem(new FieldPairs(new string[,] {
                { "contentid", "doc-1" }, { "url", @"\\share\docs\report.doc" }, { "mtm", "2024-01-02T03:04:05Z" },
                { "clid", "7" }, { "szkb", "42" }, { "conv", "Quarterly report" }, { "to", "Alice||1|0a1b-22;Bob" },
                { "dcflags", "Flagged" }, { "atts", @"c:\a.pdf" }, { "tagusers", "u1/t1;u2/t2;broken" }, { "", "skipped" } })));
            GResultItem item = accumulator.ResultItem;

            Assert.Equal("doc-1", item.documentId);
            Assert.Equal(@"\\share\docs\report.doc", item.filePath);
            // folderPath is filePath without its last segment, and the mtm text becomes the
            // seconds since the Unix epoch for that UTC time.
            Assert.Equal(@"\\share\docs", item.folderPath);
            Assert.Equal(1704164645, item.modifiedTime);
            Assert.Equal("fileserver01", item.clientName);
            Assert.Equal(42, item.sizeKB);
            Assert.Equal("Quarterly report", item.fileName);
            Assert.Equal("Quarterly report", item.appSpecific.eMail.subject);
            // 'conv' fills both fileName and the mail subject, and each name in 'to' loses its
            // trailing '|' segment, while the ';' between names is kept.
            Assert.Equal("Alice||1;Bob", item.appSpecific.eMail.to);
            // Because an attachment path is present, the dcflags value gets the suffix _HasAttach.
            Assert.Equal("Flagged_HasAttach", item.appSpecific.eMail.specialFlag);
            // tagusers holds ';'-separated user/tag pairs; the entry 'broken' has no '/' and
            // yields no tag, leaving two.
            Assert.Equal(new[] { "u1", "u2" }, item.tags.tag.ConvertAll(tag => tag.userId));
            Assert.Equal("t2", item.tags.tag[1].id);
            Assert.NotNull(item.security);
        }

        [Fact]
        public void BadValueIsSkippedAndEachBuildStartsAFreshItem()
        {
            FieldToResultAccumulator accumulator = new FieldToResultAccumulator(new TextRetriever());
            accumulator.BuildItem(new FieldPairs(new string[,] { { "contentid", "doc-1" }, { "attname", "a.pdf" } }));
            GResultItem first = accumulator.ResultItem;

            // A value that fails to parse, such as 'not a date', is skipped, leaving modifiedTime
            // at 0, and BuildItem still returns true.
            Assert.True(accumulator.BuildItem(new FieldPairs(new string[,] { { "mtm", "not a date" }, { "clid", "99" }, { "jid", "12" } })));
            GResultItem second = accumulator.ResultItem;

            // Each build starts a new item, so values from the first build, such as documentId and
            // the IsAttached flag set by attname, do not carry over into the second.
            Assert.NotSame(first, second);
            Assert.Equal("IsAttached", first.appSpecific.eMail.specialFlag);
            Assert.Null(second.documentId);
            Assert.Null(second.appSpecific.eMail.specialFlag);
            Assert.Equal(0, second.modifiedTime);
            Assert.Equal(string.Empty, second.clientName);
            Assert.Equal(12, second.jobId);
        }

        [Fact]
        public void BuildItemReportsAFailedTraversal()
        {
            FieldToResultAccumulator accumulator = new FieldToResultAccumulator(new TextRetriever());

            // An enumerator without its pairs throws at the first MoveNext.
            Assert.False(accumulator.BuildItem(new FieldPairs(null)));
        }

        [Fact]
        public void AccumulatorNeedsARetriever()
        {
            // A null retriever makes the constructor throw a plain Exception.
            Assert.Throws<Exception>(() => new FieldToResultAccumulator(null));
        }

        [Fact]
        public void PopulatorRefusesEmptyFieldsAndAMissingRetriever()
        {
            GeneralFieldsPopulator populator = new GeneralFieldsPopulator(new TextRetriever());

            // Populate refuses an empty value, and any value once retriever is cleared, leaving
            // fields already set unchanged.
            Assert.False(populator.Populate("contentid", ""));
            Assert.True(populator.Populate("contentid", "doc-1"));
            populator.retriever = null;
            Assert.False(populator.Populate("contentid", "doc-2"));
            Assert.Equal("doc-1", populator.CommonFields.documentId);
        }
    }

    public class ResultShapeTests
    {
        [Fact]
        public void ResultShapesComeWithTheirNestedResponses()
        {
            IRResultCollection collection = new IRResultCollection();
            IRResultAggregate aggregate = new IRResultAggregate();

            // The nested response objects and their lists already exist, empty, right after
            // construction.
            Assert.Empty(collection.IndividualResponse.resultItems.resultItem);
            Assert.NotNull(collection.IndividualResponse.proccessingInfo);
            Assert.Empty(aggregate.AggregateResponse.searchResult.resultItem);
            Assert.NotNull(aggregate.AggregateResponse.proccessingInfo);
            Assert.Empty(aggregate.AggregateResponse.federatedTraversalContext.traversalContextList);
        }
    }

    public class ResultsManagerProxyTests
    {
        private class Manager : ASearchResultsManager
        {
            public override bool InitializeSearchResultsManager(IRContextInfo context) { Context = context; return true; }
            public override IRResultCollection ExecuteSearch(IRSearchCriteria criteria) { return new IRResultCollection(); }
            public override bool DeInitializeSearchResultsManager() { return true; }
        }

        private class Proxy : ASearchResultsManagerProxy
        {
            public override object ExecuteSearch(object searchCriteria) { return null; }
        }

        [Fact]
        public void ProxyForwardsToItsManager()
        {
            Manager manager = new Manager { Name = "m1", ID = "id1" };
            Proxy proxy = new Proxy();
            // ResultsMgr links the proxy to its manager; from then on the proxy's properties read
            // and write the manager's, so setting ID on the proxy changes manager.ID.
            proxy.ResultsMgr = manager;
            IRContextInfo context = new IRContextInfo();

            proxy.ID = "id2";
            proxy.Context = context;

            Assert.Equal("m1", proxy.Name);
            Assert.Equal("id2", manager.ID);
            Assert.Same(context, manager.Context);
            Assert.Same(context, proxy.Context);
        }

        [Fact]
        public void ProxyWithoutManagerFallsBackToDefaults()
        {
            Proxy proxy = new Proxy();
            // Without a manager, the setters have no effect and the getters return empty strings
            // or null.
            proxy.Name = "dropped";
            proxy.Context = new IRContextInfo();

            Assert.Equal(string.Empty, proxy.Name);
            Assert.Equal(string.Empty, proxy.ID);
            Assert.Null(proxy.Context);
            Assert.Null(proxy.Results);
        }
    }
}
