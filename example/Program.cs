/*
 * Uses the library as its caller would: builds a query expression from operands and operators,
 * then builds one result item from indexed field/value pairs. The field enumerator and the field
 * retrieval strategy are the caller's own, so this example holds two small ones.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DM2ContentIndexingMsg;
using DM2WebLib.Utils;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Manager;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Example
{
    public static class Program
    {
        /// <summary>
        /// Walks a caller-supplied list of field/value pairs in list order. The index starts at -1,
        /// so CurrentField, CurrentFieldVal and Current may be read only after MoveNext has
        /// returned true. Before the first MoveNext or after the end, the List indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private class FieldPairs : IFieldEnumerator
        {
            private readonly List<KeyValuePair<string, string>> pairs;
            private int index = -1;

            public FieldPairs(List<KeyValuePair<string, string>> pairs) { this.pairs = pairs; }
            public string CurrentField { get { return pairs[index].Key; } }
            public string CurrentFieldVal { get { return pairs[index].Value; } }
            public object Current { get { return pairs[index]; } }
            /// <summary>
            /// Increments before comparing. With the six pairs in Main, index runs 0 to 5 with
            /// true, then reaches 6 and returns false.
            /// </summary>
            public bool MoveNext() { return ++index < pairs.Count; }
            /// <summary>
            /// Going back to -1 lets the same pairs be walked again from the start.
            /// </summary>
            public void Reset() { index = -1; }
        }

        /// <summary>
        /// Keeps only the last text assigned through FieldValue. IsInit is false until some
        /// non-null value is set.
        /// </summary>
        private class TextRetriever : IFieldRetrievalStrategy
        {
            private string text;

            public string FieldValue { set { text = value; } }
            public bool IsInit { get { return text != null; } }
            public string FieldAsString { get { return text; } }
            /// <summary>
            /// Each typed getter parses the stored text with the invariant culture, so "7" gives 7
            /// whatever the machine's locale. Non-numeric text throws FormatException and null text
            /// throws ArgumentNullException.
            /// </summary>
            public int FieldAsInt { get { return int.Parse(text, CultureInfo.InvariantCulture); } }
            public long FieldAsLong { get { return long.Parse(text, CultureInfo.InvariantCulture); } }
            /// <summary>
            /// Same value as FieldAsLong, parsed again on each read.
            /// </summary>
            public long FieldAsInt64 { get { return FieldAsLong; } }
            public ulong FieldAsUlong { get { return ulong.Parse(text, CultureInfo.InvariantCulture); } }
            public double FieldAsDouble { get { return double.Parse(text, CultureInfo.InvariantCulture); } }
            public DateTime FieldAsDateTime { get { return DateTime.Parse(text, CultureInfo.InvariantCulture); } }
        }

        public static void Main()
        {
            // (1) A query expression: AND over a string operand and an int operand.
            IROperatorFactory factory = IROperatorFactory.GetInstance();
            IROperand query = new IROperand("query", factory.CreateBooleanOperator(IRBooleanOperator.FTAnd), OperatorMode.Prefix);
            // Op is set by the object initializer after construction, so each child operand gets
            // its own operator separate from the parent's AND.
            query.AddOperand(new IROperand("foo") { Op = factory.CreateStringOperator() });
            query.AddOperand(new IROperand("5") { Op = factory.CreateIntOperator() });
            Console.WriteLine("Query: " + query.ApplyOperator());

            // (2) A result item from indexed field/value pairs.
            ClientNameUtil.setClientName(7, "fileserver01");
            // The id-7 name is registered before BuildItem runs. The shown getClientName gives an
            // empty name for any id its table does not hold.
            FieldToResultAccumulator accumulator = new FieldToResultAccumulator(new TextRetriever());
            // BuildItem receives the enumerator over the pairs, which are presented in the order
            // listed here.
            accumulator.BuildItem(new FieldPairs(new List<KeyValuePair<string, string>> {
                new KeyValuePair<string, string>("contentid", "doc-1"),
                new KeyValuePair<string, string>("url", @"\\share\docs\report.doc"),
                new KeyValuePair<string, string>("mtm", "2024-01-02T03:04:05Z"),
                new KeyValuePair<string, string>("clid", "7"),
                new KeyValuePair<string, string>("to", "Alice||1|0a1b-22;Bob"),
                new KeyValuePair<string, string>("tagusers", "u1/t1;u2/t2"),
            }));
            // ResultItem is read only after BuildItem has consumed all the pairs.
            GResultItem item = accumulator.ResultItem;
            // Reading appSpecific.eMail.to and tags.tag.Count throws NullReferenceException if
            // appSpecific, eMail, tags or tag is null on the built item.
            Console.WriteLine("Item: id={0} file={1} folder={2} modified={3} client={4} to={5} tags={6}",
                item.documentId, item.filePath, item.folderPath, item.modifiedTime, item.clientName,
                item.appSpecific.eMail.to, item.tags.tag.Count);
        }
    }
}
