/*
 * Renders an operand as a datetime literal by substituting text into the template set in
 * Initialize. Operate writes to the inherited representation field, so Representation returns the
 * output of the last call.
 */
using System;
using System.Text;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class DateTimeIROperator : AIROperator
    {

        public override string Operate(IIROperand op)
        {
            const string mStrOpName = "DateTimeIROperator:Operate";
            representation = string.Empty;
            string range = string.Empty;
            try
            {
                // Only a non-leaf with exactly one child uses that child, and only if the child is
                // a leaf; any other shape falls back to op.Leaf.
                if (false == op.IsLeafOperand && null != op.Operands && op.Operands.Count == 1)
                {
                    range = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, operandsep, OperandToString.ValidateifLeafAndConvert);
                }
                else
                {
                    range = op.Leaf;
                }

                // Empty input leaves the representation empty instead of producing an empty
                // literal.
                if (!String.IsNullOrEmpty(range))
                {
                    StringBuilder sb = new StringBuilder();
                    // With a range of X this yields datetime("X"); the template comes from
                    // Initialize, so Initialize must run before Operate.
                    representation = sb.AppendFormat(template, range).ToString();
                }

            }
            catch (Exception e)
            {
                // The exception's Source is tagged with the concrete type and method name before
                // it is rethrown.
                e.Source = "Type:" + this.GetType().ToString() + "," + mStrOpName;
                throw e;
            }
          

            return representation;

        }


        public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = "";
            this.template = "datetime(\"{0}\")";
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
