/*
 * Renders a parent operand by joining the text of all its children with the inherited operand
 * separator and wrapping the result in the template. FilterIROperator and RankIROperator reuse
 * that Operate unchanged and only change the wrapper. Each of their Initialize methods calls
 * base.Initialize first, which sets "({0})", then overwrites the template, so this order is needed
 * for the subclass wrapper to apply.
 */
using System;
using System.Text;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public class FilterIROperator : GroupingIROperator
    {
        public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = "";
            this.template = "filter({0})";
        }
       
    }

     public class RankIROperator : GroupingIROperator
    {
         public override void Initialize()
        {
            base.Initialize();
            this.operatorValue = "";
            this.template = "rank({0})";
        }
     }


    public class GroupingIROperator : AIROperator
    {
        
        public override string Operate(IIROperand op)
        {
            const string mStrOpName = "GroupingIROperator:Operate";
            representation = string.Empty;
            try
            {
                // Children are rendered through Convertor, which calls each child's ApplyOperator,
                // so nested operands render recursively and leaf status is not checked here.
                string str = CollectionUtils.ConvertItemsToDelimiterSeparatedString<IIROperand>(op.Operands, operandsep, OperandToString.Convertor);
                // If the joined text is empty, the representation stays empty rather than becoming
                // an empty wrapper such as "()".
                if (!String.IsNullOrEmpty(str))
                {
                    StringBuilder sb = new StringBuilder();
                    // Children rendering x and y, joined by the separator, give (x…y) here, or
                    // filter(…) and rank(…) in the subclasses.
                    representation = sb.AppendFormat(template, str).ToString();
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
            this.template = "({0})";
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
