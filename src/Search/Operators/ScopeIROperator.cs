/*
 * Renders a scope expression with ":" as the delimiter; the template is empty and Operate does not
 * use it. Two or more children are joined as a:b, while a single leaf child becomes a trailing
 * "a:" prefix. Parameters are refused.
 */
using System;
using System.Collections.Generic;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class ScopeIROperator : AIROperator
    {

        public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = ":";
            this.template = String.Empty;
        }

        public override bool AddParameter(string param, string paramValue)
        {
            return false;
        }

        public override string Operate(IIROperand op)
        {
            string result = string.Empty;
            try
            {

                if (op.Operands != null && op.Operands.Count > 1)
                {
                    String delim = this.OperatorValue;
                    // Every child is rendered through its own ApplyOperator and joined with ":",
                    // so children rendering author and x give author:x.
                    result = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, delim, new CollectionUtils.TypeConvertor<string, IIROperand>(OperandToString.Convertor));
                    this.representation = result;
                }
                else if (op.Operands != null && op.Operands.Count == 1)
                {
                    IEnumerator<IIROperand> enumerator = op.Operands.GetEnumerator();
                    if (enumerator.MoveNext())
                    {
                        // A lone child must be a leaf with non-empty text; a single child
                        // rendering author gives author:, while a non-leaf lone child gives an
                        // empty string.
                        string oper = OperandToString.ValidateifLeafAndConvert(enumerator.Current);
                        if (false == String.IsNullOrEmpty(oper))
                        {
                            result = oper + this.operatorValue;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + ",ScopeIROperator:Operate";
                throw e;
            }

            // Representation is overwritten on every call, so no children, or a null collection,
            // leave it empty.
            this.representation = result;
            return this.representation;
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
