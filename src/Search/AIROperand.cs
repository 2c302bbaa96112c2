/*
 * Base for the nodes of a query expression tree: each node holds either a leaf string or child
 * operands plus an operator, and turns itself into query text on demand. ApplyOperator picks how
 * to render the node, stores the text in result and marks the node as evaluated, so later calls
 * and ToString return the cached text without rendering again. Collection handling and traversal
 * are left to subclasses through the abstract members.
 */
using Pelvevel.InfoRetrieval.Manager;
using System;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval.Search
{
    public abstract class AIROperand : IIROperand
    {
        public delegate string SubOperandsOperator(IIROperand op);
        public delegate bool OperandComparator(IIROperand operand);

        public string Name { get; set; }
        public string ID { get; set; }
        public uint Multiplicity { get; set; }
        public OperatorMode Mode { get; set; }
        public IIROperator Op { get; set; }
        public bool IsLeafOperand { get; set; }
        protected bool IsOperatorApplied { get; set; }
        public string OperandSeparator { get; set; }
        
        public OperandComparator SubOperandComparator { get; set; }
        public SubOperandsOperator SubOperandsOp { get; set; }
        public string Leaf { get; set; }
        
        public string ResultantOperand
        {
            get
            {
                return result;
            }
        }
        public ICollection<IIROperand> Operands
        {
            get
            {
                return operands;
            }
            set
            {
                operands = value;
            }
        }

        public abstract bool UniqueOperand { get; }

        public abstract bool HasUniqueChildren { get; }
        protected IIROperand CurrentOperand { get; set; }

        public string result;
        protected ICollection<IIROperand> operands;
        /// <summary>
        /// Rendering order: a SubOperandsOp delegate wins over everything, then a leaf with no
        /// operator yields Leaf as is, and otherwise Op.Operate renders the node; a non-leaf node
        /// with neither a delegate nor an Op fails there and the exception is rethrown with Source
        /// set. Once IsOperatorApplied is true, changes to the operands are not reflected in the
        /// returned text.
        /// </summary>
        public string ApplyOperator()
        {
            string methodName = "AIROperand:ApplyOperator";
            try
            {
                if (!IsOperatorApplied)
                {
                    // This will carry out the traversal of the operands.
                    if (SubOperandsOp != null)
                    {
                        result = SubOperandsOp(this);
                    }
                    else if (IsLeafOperand && Op == null)
                    {
                        result = Leaf;
                    }
                    else
                    {
                        result = Op.Operate(this);
                    }
                    IsOperatorApplied = true;
                }
            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;
                throw;
            }
            return result;
        }
        /// <summary>
        /// Converting the node to a string evaluates it, so string concatenation or formatting of
        /// an operand triggers rendering.
        /// </summary>
        public override string ToString()
        {
            return ApplyOperator();
        }

        public abstract bool AddOperand(IIROperand operand);

        public abstract bool RemoveOperand(IIROperand operand);

        public abstract bool RemoveOperandByID(string id);

        public abstract bool RemoveOperandByName(string name);

        public abstract IIROperand GetOperand(string id);

        public abstract IIROperand GetNextOperand(string name);

        public abstract IIROperand GetNextOperand();

        public abstract void ResetOperand();

        protected AIROperand()
        {
            
        }
    }

    public class IIROperationFactory
    {      
        
        public IIROperationFactory()
        {

        }
    }
}
