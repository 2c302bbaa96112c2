/*
 * Tests for IROperand as a container: children are added, looked up by ID or by name, walked with
 * a cursor and removed. The helper Tree builds a root and asserts that every AddOperand call
 * succeeds, so each test starts from a tree whose children were all accepted.
 */
using Pelvevel.InfoRetrieval.Search;
using Xunit;

namespace Pelvevel.InfoRetrieval.Tests
{
    public class OperandTreeTests
    {
        private static IROperand Tree(params IIROperand[] children)
        {
            IROperand tree = new IROperand("tree", "root");
            foreach (IIROperand child in children)
            {
                Assert.True(tree.AddOperand(child));
            }
            return tree;
        }

        [Fact]
        public void OperandsAreFoundByIDAndByName()
        {
            IROperand a = new IROperand("x", "a", "id-a");
            IROperand b = new IROperand("y", "b", "id-b", false);
            IROperand tree = Tree(a, b, new IROperand("z", "a", "id-c"));

            Assert.Same(b, tree.GetOperand("id-b"));
            // GetNextOperand keeps a cursor across calls, and ResetOperand moves it back to the
            // start; given a name, it returns each child with that name in turn (a, then id-c) and
            // then null.
            tree.ResetOperand();
            Assert.Same(a, tree.GetNextOperand("a"));
            Assert.Equal("id-c", tree.GetNextOperand("a").ID);
            Assert.Null(tree.GetNextOperand("a"));
            tree.ResetOperand();
            // Without a name it returns the children in the order they were added.
            Assert.Same(a, tree.GetNextOperand());
            Assert.Same(b, tree.GetNextOperand());
        }

        [Fact]
        public void TreeKeepsOneChildPerIDOrName()
        {
            IROperand byID = new IROperand("tree", "root");
            Assert.True(byID.AddOperand(new IROperand("x", "a", "id-a")));
            // A child whose ID is already used is refused, and under the root with a null name, so
            // is a child with a new ID but a name already used.
            Assert.False(byID.AddOperand(new IROperand("y", "b", "id-a")));

            IROperand byName = new IROperand("tree", (string)null);
            Assert.True(byName.AddOperand(new IROperand("x", "a", "id-a")));
            Assert.False(byName.AddOperand(new IROperand("y", "a", "id-b")));
        }

        [Fact]
        public void RemoveTakesTheOperandOutOfTheTree()
        {
            IROperand a = new IROperand("x", "a", "id-a");
            IROperand b = new IROperand("y", "b", "id-b");
            IROperand c = new IROperand("z", "c", "id-c");
            IROperand tree = Tree(a, b, c, new IROperand("w", "d", "id-d"));
            // The cursor is moved onto a before the removals; after three removals, GetNextOperand
            // still returns the only child left.
            Assert.Same(a, tree.GetNextOperand());

            Assert.True(tree.RemoveOperand(a));
            Assert.True(tree.RemoveOperandByID("id-b"));
            Assert.True(tree.RemoveOperandByName("c"));

            Assert.Equal("id-d", Assert.Single(tree.Operands).ID);
            Assert.Equal("id-d", tree.GetNextOperand().ID);
            // Removing again, or by an unknown name, returns false instead of throwing.
            Assert.False(tree.RemoveOperand(a));
            Assert.False(tree.RemoveOperandByID("id-b"));
            Assert.False(tree.RemoveOperandByName("missing"));
        }
    }
}
