/*
 * Renders a boolean node of the query tree as text. The static table turns each IRBooleanOperator
 * into its keyword, the constructor picks the keyword, Initialize builds a format template around
 * it, and Operate fills the template with the children's text, either separated by commas in
 * prefix form or joined by the keyword in infix form.
 */
using Pelvevel.InfoRetrieval.Utils;
using Pelvevel.Utils;
using System;
using System.Collections.Generic;
using System.Text;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class BooleanIROperator : AIROperator
    {
        protected IRBooleanOperator boolVal;

        /// <summary>
        /// Shared by all instances and publicly settable; both FTAndNot and FTNotAll map to ANDNOT,
        /// and FTNotAll is told apart only by its template.
        /// </summary>
        public static Dictionary<int,string> BoolValToString {
            get;
            set;
        }

        static BooleanIROperator()
        {
            BooleanIROperator.BoolValToString = new Dictionary<int, string>();
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTOr, "OR");
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTAnd, "AND");
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTAny, "ANY");
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTAndNot, "ANDNOT");
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTNotAny, "NOT");
            BooleanIROperator.BoolValToString.Add((int)IRBooleanOperator.FTNotAll, "ANDNOT");
        }


        public BooleanIROperator(IRBooleanOperator val)
        {
            this.boolVal = val;
            this.ValidateAndApplyOperatorValue(val);
            this.representation = string.Empty;
        }


        /// <summary>
        /// Any value missing from the table falls back to the OR keyword.
        /// </summary>
        private void ValidateAndApplyOperatorValue(IRBooleanOperator val)
        {          
            if (BooleanIROperator.BoolValToString.ContainsKey((int)val))
            {
                this.operatorValue = BooleanIROperator.BoolValToString[(int)val];
            }
            else
            {
                this.operatorValue = BooleanIROperator.BoolValToString[(int)IRBooleanOperator.FTOr];
            }
        }

        /// <summary>
        /// Must run after the constructor, since it reads operatorValue. Example: FTNotAny gives
        /// NOT(ANY({0})), FTNotAll gives ANDNOT(AND({0})), and FTAnd gives AND({0}).
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            switch(boolVal)
            {
                case IRBooleanOperator.FTNotAny:
                    {
                        this.template = this.operatorValue + "(ANY({0}))";
                    }
                    break;
                case IRBooleanOperator.FTNotAll:
                    {
                        this.template = this.operatorValue + "(AND({0}))";
                    }
                    break;
                default:
                    {
                        this.template = this.operatorValue + "({0})";
                    }
                    break;
            }
        }

        /// <summary>
        /// Parameters play no part in Operate's output here, and this overload rejects them by
        /// returning false.
        /// </summary>
        public override bool AddParameter(string param, string paramValue)
        {
            return false;
        }

        public override string Operate(IIROperand op)
        {
            string methodName = "BooleanIROperator:Operate";
            string subOpsList = string.Empty;
            string opRepresentation = string.Empty;
            try
            {
                if (op != null)
                {
                    OperatorMode opMode = op.Mode;
                    // A leaf or a node with one child has nothing to place an infix keyword
                    // between, so it is always laid out in prefix form.
                    if (op.IsLeafOperand || op.Operands.Count == 1)
                        opMode = OperatorMode.Prefix;
                    switch (opMode)
                    {
                        case OperatorMode.Prefix:
                            subOpsList = string.Empty;
                            // Example with the AND template and children a and b: the text is
                            // AND(a,b). With no children, the operand's own string, from its
                            // ToString, fills the template instead.
                            if (op.Operands.Count >= 1)
                            {
                                subOpsList = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, operandsep, new CollectionUtils.TypeConvertor<string, IIROperand>(OperandToString.Convertor));
                                // A lone child drops the keyword, so AND over just a renders as
                                // (a); the NOT forms keep their template, so NOT(ANY(a)) still
                                // negates. The template field itself is replaced, so later calls
                                // on this instance keep using ({0}) until Initialize runs again.
                                if (1 == op.Operands.Count || op.IsLeafOperand)
                                {
                                    switch(this.boolVal)
                                    {
                                        case IRBooleanOperator.FTNotAny:
                                        case IRBooleanOperator.FTNotAll:
                                        {
                                                // Do nothing. The conversion is previously set
                                        }break;
                                        default: this.template = @"({0})";break;
                                    }                                    
                                }
                            }
                            else
                                subOpsList = op.ToString();
                            
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat(this.Template, subOpsList);
                            opRepresentation = sb.ToString();
                            break;
                        // Example with the AND template and children a and b: the delimiter is "
                        // AND " and the text is AND(a AND b).
                        case OperatorMode.Infix:
                            string delimiter = " " + this.OperatorValue + " ";
                            subOpsList = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, delimiter, new CollectionUtils.TypeConvertor<string, IIROperand>(OperandToString.Convertor));

                            StringBuilder sbInf = new StringBuilder();
                            sbInf.AppendFormat(this.Template, subOpsList);
                            opRepresentation = sbInf.ToString();
                            break;                        
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                e.Source = "Type:" + this.GetType().ToString() + "," + methodName;               
                throw e;
            }            
            // Cached so Representation returns the last rendering; it is empty when op is null or
            // the mode is neither prefix nor infix.
            representation = opRepresentation;
            return representation;
        }

        public override string Representation
        {
            get {return representation; }
        }
        
        public override string Template
        {
            get
            {
                return this.template;
            }
        }
       

    }
}
