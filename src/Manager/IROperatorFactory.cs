/*
 * Builds query operators for the search layer: each Create method constructs one concrete
 * operator, runs its Initialize step so that its template and separators are in place, and returns
 * it through the IIROperator interface. The factory keeps no state, so GetInstance returns a fresh
 * object on every call, and the methods are virtual so a subclass can swap in other operator
 * types.
 */
using Pelvevel.InfoRetrieval.Search;
using Pelvevel.InfoRetrieval.Search.Operators;
using Pelvevel.InfoRetrieval.Utils;
using Pelvevel.Utils;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval.Manager
{
    public class IROperatorFactory
    {
        private IROperatorFactory(){ }

        /// <summary>
        /// Returns a new factory each time; no instance is cached or shared.
        /// </summary>
        public static IROperatorFactory GetInstance()
        {
            return new IROperatorFactory();
        }

        public virtual IIROperator CreateBooleanOperator(IRBooleanOperator val)
        {
            IIROperator op = new BooleanIROperator(val);
            op.Initialize();
            return op;
        }        

        /// <summary>
        /// Params is assigned before Initialize; neither the base Initialize nor StringIROperator's
        /// touches the parameter set, so the modifiers survive and later appear after the quoted
        /// text in Operate's output.
        /// </summary>
        public virtual IIROperator CreateStringOperator(HashSet<Modifier> modifiers)
        {
            IIROperator op = new StringIROperator();
            op.Params = modifiers;
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateStringOperator()
        {
            IIROperator op = new StringIROperator();            
            op.Initialize();
            return op;
        }
        
        public virtual IIROperator CreateIntOperator()
        {
            IIROperator op = new IntIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateScopeOperator()
        {
            IIROperator op = new ScopeIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateFilterOperator()
        {
            IIROperator op = new FilterIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateRankOperator()
        {
            IIROperator op = new RankIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateGroupingOperator()
        {
            IIROperator op = new GroupingIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateDateTimeOperator()
        {
            IIROperator op = new DateTimeIROperator();
            op.Initialize();
            return op;
        }

        public virtual IIROperator CreateRangeOperator()
        {
            IIROperator op = new RangeIROperator();
            op.Initialize();
            return op;
        }

        
    }
}
