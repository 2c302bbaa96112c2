/*
 * Tests for the parameters of operators made by the IROperatorFactory singleton: adding, finding
 * and removing them, the text they add to a rendered query, and which operator kinds refuse them.
 * The factory is held in a static field shared by all tests.
 */
using System.Collections.Generic;
using Pelvevel.InfoRetrieval;
using Pelvevel.InfoRetrieval.Manager;
using Pelvevel.InfoRetrieval.Search;
using Pelvevel.InfoRetrieval.Search.Operators;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class OperatorParameterTests
    {
        private static readonly IROperatorFactory factory = IROperatorFactory.GetInstance();

        [Fact]
        public void StringOperatorAddsFindsAndRemovesParameters()
        {
            IIROperator op = factory.CreateStringOperator();
            Assert.True(op.AddParameter("lang", "en"));
            // A value added without a type is rendered in double quotes and an integral one bare;
            // parameters are joined with commas in the order they were added and follow the
            // operand inside the operator's parentheses.
            Assert.True(op.AddParameter("boost", "2", ValueDataType.integral));

            // Parameter lookup and removal ignore case, so 'LANG' finds 'lang' and 'Boost' removes
            // 'boost'.
            Assert.True(((AIROperator)op).ContainsParameter("LANG"));
            Assert.Equal("lang=\"en\",boost=2", op.ParamRepresentation);
            Assert.Equal("string(\"foo\",lang=\"en\",boost=2)", new IROperand("foo") { Op = op }.ApplyOperator());

            Assert.True(op.RemoveParameter("Boost"));
            // The second removal returns false because the parameter is already gone.
            Assert.False(op.RemoveParameter("boost"));
            Assert.False(((AIROperator)op).ContainsParameter("boost"));
            Assert.Equal("lang=\"en\"", op.ParamRepresentation);
        }

        [Fact]
        public void ModifiersGivenToTheFactoryBecomeParameters()
        {
            HashSet<Modifier> modifiers = new HashSet<Modifier>(new ModifierComparer());
            modifiers.Add(new Modifier("field", "title", ValueDataType.literal));

            // Each modifier passed to the factory becomes a parameter named by its field, here
            // rendered quoted as field="title".
            IIROperator op = factory.CreateStringOperator(modifiers);

            Assert.Equal("string(\"foo\",field=\"title\")", new IROperand("foo") { Op = op }.ApplyOperator());
        }

        [Fact]
        public void ParameterWithoutValueIsLeftOutOfTheRepresentation()
        {
            IIROperator op = factory.CreateStringOperator();
            // An empty value adds nothing to ParamRepresentation, which then equals that of an
            // operator with no parameters.
            op.AddParameter("empty", "");

            Assert.Equal(string.Empty, op.ParamRepresentation);
            Assert.Equal(string.Empty, factory.CreateStringOperator().ParamRepresentation);
        }

        [Fact]
        public void IntAndScopeOperatorsRefusePlainParameters()
        {
            // The int and scope operators return false from AddParameter.
            Assert.False(factory.CreateIntOperator().AddParameter("a", "b"));
            Assert.False(factory.CreateScopeOperator().AddParameter("a", "b"));
        }
    }
}
