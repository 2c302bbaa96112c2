/*
 * Renders a node as a quoted text term, built from the leaf value or from the children's text,
 * with any operator parameters appended inside the same call.
 */
using System;

using System.Text;

using Pelvevel.InfoRetrieval.Utils;
using Pelvevel.Utils;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class StringIROperator : AIROperator
    {
        /// <summary>
        /// Example: leaf foo with no parameters gives string("foo"); with a literal parameter lang
        /// set to en it gives string("foo",lang="en"). An empty leaf or empty child text yields an
        /// empty representation and nothing is wrapped.
        /// </summary>
        public override string Operate(IIROperand op)
        {
            string methodName = "StringIROperator:Operate";
            representation = string.Empty;
            string resultOperand = string.Empty;
            try
            {
                if (!op.IsLeafOperand)
                {
                    resultOperand = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, this.operandsep, new CollectionUtils.TypeConvertor<string, IIROperand>(OperandToString.ValidateifLeafAndConvert));
                }
                else
                {
                    resultOperand = op.Leaf;
                }
                if (!string.IsNullOrEmpty(resultOperand))
                {
                    StringBuilder sb = new StringBuilder();
                    string OpParams = string.Empty;
                    if (parameters != null && parameters.Count > 0)
                        OpParams = "," + ParamRepresentation;
                    representation = sb.AppendFormat(template, resultOperand, OpParams).ToString();
                }
            }
            catch (Exception e)
            {                
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;               
                throw e;
            }                   
            return representation;
        }
        public override void Initialize()
        {

            base.Initialize();
            operatorValue = string.Empty;
            // {0} receives the term text inside the quotes and {1} the comma-led parameter list,
            // which is empty when there are no parameters.
            this.template = "string(\"{0}\"{1})";
        }
        public override string Representation
        {
            get { return this.representation; }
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
