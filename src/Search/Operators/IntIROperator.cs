/*
 * Renders an operand as an integer expression using the int({0}) template. Text comes either from
 * the integer-valued leaf children of a parent or directly from a leaf's own Leaf value. Any other
 * shape throws. Adding parameters is refused.
 */
using System;
using System.Text;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class IntIROperator : AIROperator
    {

        public override string Operate(IIROperand op)
        {
            representation = string.Empty;
            try
            {
                string rep = string.Empty;
                // For a parent, only leaf children whose text parses as Int32 contribute; others
                // are converted to an empty string by ValidateifLeafIntAndConvert.
                if (false == op.IsLeafOperand && op.Operands.Count > 0)
                {
                    rep = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, operandsep, OperandToString.ValidateifLeafIntAndConvert);
                }
                else if (op.IsLeafOperand && !String.IsNullOrEmpty(op.Leaf))
                {
                    // A leaf's own value is used as is, without an integer check, so a leaf of "7"
                    // gives int(7).
                    rep = op.Leaf;
                }
                else
                {
                    // A leaf with empty text, or a parent with no children, reaches this branch
                    // and throws.
                    throw new Exception(" Invalid Arguments for INT Operator ");
                }

                if (!String.IsNullOrEmpty(rep))
                {
                    StringBuilder sb = new StringBuilder();
                    representation = sb.AppendFormat(template, rep).ToString();
                }

            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + ",IntIROperator:Operate";
                throw e;
            }

            return representation;
        }

        public override bool AddParameter(string param, string paramValue)
        {
            // Always refuses parameters, so callers get false and nothing is stored.
            return false;
        }



        public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = "";
            this.template = "int({0})";
        }

        public override string Representation
        {
            get
            {
                return this.representation;
            }
        }

        public override string Template
        {
            get
            {
                return template;
            }
        }
    }
}
