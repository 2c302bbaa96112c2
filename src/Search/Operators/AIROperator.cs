/*
 * Base for operators that render an operand into query text. It keeps the separators and arity,
 * set by Initialize, and an optional parameter set whose entries ParamValueToString turns into
 * field=value text that ParamRepresentation joins with commas. Subclasses supply Operate, Template
 * and Representation; BooleanIROperator and StringIROperator call base.Initialize before setting
 * their own template.
 */
using Pelvevel.InfoRetrieval.Utils;
using Pelvevel.Utils;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public abstract class AIROperator : IIROperator
    {
        protected string paramvaluesSeparator = ",";
        protected string paramvalueMappingSeparator = "=";
     
        protected string paramRepresentation;        
        protected string representation;
        protected string template;
        protected uint nariness;
        protected string operatorValue;
        protected string operandsep;       

        /// <summary>
        /// Returns an empty string when the pair, its Field or its Val is missing, so such pairs
        /// add no text of their own. Example: Field lang and Val en give lang="en" for a literal
        /// and lang=en for any other value type.
        /// </summary>
        protected virtual string ParamValueToString(Modifier paramValPair)
        {
            string resultParamStr = string.Empty;
            if (paramValPair == null || string.IsNullOrEmpty(paramValPair.Field) || string.IsNullOrEmpty(paramValPair.Val))
            {
                return resultParamStr;
            }
            if (paramValPair.ValTyp == ValueDataType.literal)
            {
                resultParamStr = paramValPair.Field + paramvalueMappingSeparator + @"""" + paramValPair.Val + @"""";
            }
            else
            {
                resultParamStr = paramValPair.Field + paramvalueMappingSeparator + paramValPair.Val;
            }
            return resultParamStr;
        }

        public abstract string Operate(IIROperand op);

        /// <summary>
        /// The field initializers already set two of these separators; operandsep and nariness are
        /// set only here, so an operator used without Initialize has a null operand separator and
        /// an arity of 0.
        /// </summary>
        public virtual void Initialize()
        {
            this.nariness = 3;
            this.paramvaluesSeparator = ",";
            this.paramvalueMappingSeparator = "=";
            this.operandsep = ",";
        }
        
        public virtual bool AddParameter(string param, string paramValue)
        {
            return this.AddParameter(param, paramValue, ValueDataType.literal);
        }

        /// <summary>
        /// Returns true whether or not the set took the pair; HashSet.Add leaves in place an
        /// existing pair that ModifierComparer counts as equal.
        /// </summary>
        public virtual bool AddParameter(string param, string paramValue, ValueDataType valType)
        {
            if (this.parameters == null)
            {
                this.parameters = new HashSet<Modifier>(new ModifierComparer());
            }
            Modifier paramValPair = new Modifier(param, paramValue, valType);
            parameters.Add(paramValPair);
            return true;
        }

        /// <summary>
        /// Builds a probe pair holding only the name, with an empty literal value; whether it
        /// matches a stored pair is decided by ModifierComparer.
        /// </summary>
        public virtual bool RemoveParameter(string param)
        {
            bool retVal = false;
            if(this.parameters != null)
            {
                Modifier pair = new Modifier(param,string.Empty,ValueDataType.literal);
                retVal = this.parameters.Remove(pair);
            }
            return retVal;
        }

        public virtual bool ContainsParameter(string param)
        {           
            return Helper.ContainsModifier(param, parameters);
        }

        /// <summary>
        /// The getter creates an empty set when none exists, so it never returns null, even after
        /// null was assigned.
        /// </summary>
        public HashSet<Modifier> Params {
            get
            {
                if (this.parameters == null)
                {
                    this.parameters = new HashSet<Modifier>(new ModifierComparer());
                }
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public abstract string Representation
        {
            get;
        }
        
        public abstract string Template
        {
            get;
        }

        protected HashSet<Modifier> parameters
        {
            get;
            set;
        }
        
        /// <summary>
        /// Recomputed on every read from the current parameters and cached in paramRepresentation.
        /// </summary>
        public virtual string ParamRepresentation
        {
            get 
            {
                paramRepresentation = CollectionUtils.ConvertItemsToDelimiterSeparatedString<Modifier>(parameters, paramvaluesSeparator, new CollectionUtils.TypeConvertor<string, Modifier>(ParamValueToString));
                return paramRepresentation; 
            }
        }

        public uint N_Ary_ness
        {
            get
            {
                return nariness;
            }
        }

        public virtual string OperatorValue
        {
            get {
                    return operatorValue; 
                }
        }
        public virtual string OperandSeparator
        {
            get
            {
                return operandsep;
            }
        }
    }
}
