/*
 * Renders a parent with exactly two children as range(min,max), reading the Leaf text of the first
 * and second child in enumeration order. Empty bounds are replaced by the MIN and MAX markers. Any
 * other shape yields an empty string, not an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class RangeIROperator : AIROperator
    {

        public override string Operate(IIROperand op)
        {
            const string mStrOpName = "RangeIROperator:Operate";
            representation = string.Empty;
            string range = string.Empty;
            try
            {
                // A leaf, a null collection, or any child count other than two returns an empty
                // representation.
                if (false == op.IsLeafOperand && null != op.Operands && op.Operands.Count == 2)
                {
                    IEnumerator<IIROperand> enumerator = op.Operands.GetEnumerator();
                    if (null == enumerator)
                    {

                        return representation;
                    }

                    if(false == enumerator.MoveNext())
                    {
                        return representation;
                    }
                    // The child's Leaf is read directly rather than through ApplyOperator, so a
                    // child with nested operands contributes only its Leaf text.
                    string min = enumerator.Current.Leaf;
                    if(String.IsNullOrEmpty(min))
                    {
                        // An open lower bound: children with leaves "" and "10" give
                        // range(MIN,10).
                        min = "MIN";
                    }
                    if (false == enumerator.MoveNext())
                    {
                        return representation;
                    }
                    string max = enumerator.Current.Leaf;
                    if (String.IsNullOrEmpty(max))
                    {
                        // An open upper bound: leaves "5" and "" give range(5,MAX), and two empty
                        // leaves give range(MIN,MAX).
                        max = "MAX";
                    }
                    range = min + "," + max;
                    
                }
                else
                {
                    return representation;
                }

                if (!String.IsNullOrEmpty(range))
                {
                    StringBuilder sb = new StringBuilder();
                    representation = sb.AppendFormat(template, range).ToString();
                }

            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + mStrOpName;
                throw e;
            }

            return representation;

        }

       
        public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = "";
            this.template = "range({0})";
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
