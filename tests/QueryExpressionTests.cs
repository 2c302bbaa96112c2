/*
 * Tests that render operand trees to query text through ApplyOperator. Leaf attaches an operator
 * directly to a text operand, while Node makes a prefix-mode operand whose children are rendered
 * inside its operator, so nesting them yields strings such as AND(string("foo"),int(5)). The cases
 * cover each boolean operator, infix mode, single-child brackets, and the int, scope, filter,
 * rank, grouping, datetime, range and string operators.
 */
using System;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Manager;
using Pelvevel.InfoRetrieval.Search;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class QueryExpressionTests
    {
        private static readonly IROperatorFactory factory = IROperatorFactory.GetInstance();

        private static IROperand Leaf(string leaf, IIROperator op)
        {
            return new IROperand(leaf) { Op = op };
        }

        private static IROperand Node(IIROperator op, params IIROperand[] children)
        {
            // In prefix mode the operator word comes before a bracketed, comma-separated list of
            // the children; the node's own text 'node' never appears in the output.
            IROperand node = new IROperand("node", op, OperatorMode.Prefix);
            foreach (IIROperand child in children)
            {
                node.AddOperand(child);
            }
            return node;
        }

        [Fact]
        public void AndOverStringAndIntGivesTheQueryText()
        {
            IROperand query = Node(factory.CreateBooleanOperator(IRBooleanOperator.FTAnd),
                Leaf("foo", factory.CreateStringOperator()), Leaf("5", factory.CreateIntOperator()));

            Assert.Equal("AND(string(\"foo\"),int(5))", query.ApplyOperator());
        }

        [Fact]
        public void EveryBooleanOperatorHasItsWord()
        {
            // Negated forms wrap another word: FTNot renders as NOT(ANY(...)) and FTNotAll as
            // ANDNOT(AND(...)); the two arrays are paired by index, and operands without an
            // operator render as bare text.
            string[] expected = { "OR(a,b)", "ANY(a,b)", "AND(a,b)", "ANDNOT(a,b)", "NOT(ANY(a,b))", "ANDNOT(AND(a,b))" };
            IRBooleanOperator[] values = { IRBooleanOperator.FTOr, IRBooleanOperator.FTAny, IRBooleanOperator.FTAnd,
                IRBooleanOperator.FTAndNot, IRBooleanOperator.FTNot, IRBooleanOperator.FTNotAll };

            for (int i = 0; i < values.Length; i++)
            {
                Assert.Equal(expected[i], Node(factory.CreateBooleanOperator(values[i]), new IROperand("a"), new IROperand("b")).ApplyOperator());
            }
        }

        [Fact]
        public void InfixModeJoinsOperandsWithTheOperatorWord()
        {
            IROperand query = new IROperand("or", factory.CreateBooleanOperator(IRBooleanOperator.FTOr), OperatorMode.Infix);
            query.AddOperand(new IROperand("a"));
            query.AddOperand(new IROperand("b"));

            // Infix mode puts the word between the operands but still also before the bracket:
            // OR(a OR b).
            Assert.Equal("OR(a OR b)", query.ApplyOperator());
        }

        [Fact]
        public void SingleOperandIsOnlyBracketed()
        {
            // With a single child, AND drops its word and only adds brackets, while FTNotAny still
            // writes NOT(ANY(a)).
            Assert.Equal("(a)", Node(factory.CreateBooleanOperator(IRBooleanOperator.FTAnd), new IROperand("a")).ApplyOperator());
            Assert.Equal("NOT(ANY(a))", Node(factory.CreateBooleanOperator(IRBooleanOperator.FTNotAny), new IROperand("a")).ApplyOperator());
        }

        [Fact]
        public void IntOperatorDropsNonIntegersAndRefusesAnEmptyLeaf()
        {
            // Children that do not parse as integers, such as 'two', are skipped, while a leaf
            // with empty text throws a plain Exception.
            Assert.Equal("int(1,3)", Node(factory.CreateIntOperator(), new IROperand("1"), new IROperand("two"), new IROperand("3")).ApplyOperator());
            Assert.Throws<Exception>(() => Leaf("", factory.CreateIntOperator()).ApplyOperator());
        }

        [Fact]
        public void ScopeFilterRankAndGroupingOperatorsWrapTheirOperands()
        {
            // The scope operator joins its first and second child with ':' and no brackets,
            // leaving the part after ':' empty when there is only one child; the grouping operator
            // has no word at all.
            Assert.Equal("title:foo", Node(factory.CreateScopeOperator(), new IROperand("title"), new IROperand("foo")).ApplyOperator());
            Assert.Equal("title:", Node(factory.CreateScopeOperator(), new IROperand("title")).ApplyOperator());
            Assert.Equal("filter(a,b)", Node(factory.CreateFilterOperator(), new IROperand("a"), new IROperand("b")).ApplyOperator());
            Assert.Equal("rank(a)", Node(factory.CreateRankOperator(), new IROperand("a")).ApplyOperator());
            Assert.Equal("(a,b)", Node(factory.CreateGroupingOperator(), new IROperand("a"), new IROperand("b")).ApplyOperator());
        }

        [Fact]
        public void DateTimeAndRangeOperatorsFormatTheirValues()
        {
            // A date is quoted whether it is the leaf's own text or a child's.
            Assert.Equal("datetime(\"2024-01-02\")", Leaf("2024-01-02", factory.CreateDateTimeOperator()).ApplyOperator());
            Assert.Equal("datetime(\"2024-01-02\")", Node(factory.CreateDateTimeOperator(), new IROperand("2024-01-02")).ApplyOperator());
            // An empty or null bound becomes MIN or MAX; with only one child, range renders as an
            // empty string.
            Assert.Equal("range(MIN,5)", Node(factory.CreateRangeOperator(), new IROperand(""), new IROperand("5")).ApplyOperator());
            Assert.Equal("range(1,MAX)", Node(factory.CreateRangeOperator(), new IROperand("1"), new IROperand(null)).ApplyOperator());
            Assert.Equal(string.Empty, Node(factory.CreateRangeOperator(), new IROperand("1")).ApplyOperator());
        }

        [Fact]
        public void StringOperatorKeepsOnlyLeafChildren()
        {
            IROperand inner = Node(factory.CreateGroupingOperator(), new IROperand("x"));

            // The grouping child is dropped, and the leaf texts are joined with a comma inside a
            // single quoted string.
            Assert.Equal("string(\"a,b\")", Node(factory.CreateStringOperator(), new IROperand("a"), inner, new IROperand("b")).ApplyOperator());
        }
    }
}
