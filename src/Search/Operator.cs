/*
 * Defines the expression tree used to build query strings. An IIROperand is a node that is either
 * a leaf holding text in Leaf or a parent holding child Operands, and it carries the IIROperator
 * in Op that renders it. The concrete operators read IsLeafOperand, Leaf and Operands in Operate,
 * and turn children into text through OperandToString.Convertor, which calls each child's
 * ApplyOperator, so rendering recurses down the tree. Operators also hold typed parameters as a
 * Modifier set.
 */
using System;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval.Search
{
    public enum OperatorMode
    {
        Prefix,
        Infix,
        Postfix,
        
    }

    public interface IIROperator
    {
        string Operate(IIROperand op);

        void Initialize();

        bool AddParameter(string param, string paramValue);

        bool AddParameter(string param, string paramValue, ValueDataType valType);

        bool RemoveParameter(string param);

        /// <summary>
        /// Parameters are kept as a HashSet of Modifier values; AddParameter and RemoveParameter
        /// report success as a bool.
        /// </summary>
        HashSet<Modifier> Params
        {
            get;
            set;
        }

        String ParamRepresentation
        {
            get;
        }

        String Representation
        {
            get;
        }

        String OperatorValue
        {
            get;
        }

        String OperandSeparator
        {
            get;
        }

        String Template
        {
            get;
        }

        /// <summary>
        /// Count of operands the operator takes, as an unsigned value.
        /// </summary>
        uint N_Ary_ness
        {
            get;
        }

    }

    public interface IIROperand
    {
        String Name
        {
            get;
            set;
        }
        String ID
        {
            get;
            set;
        }
        uint Multiplicity
        {
            get;
            set;
        }

        String OperandSeparator
        {
            get;
            set;
        }

        OperatorMode Mode
        {
            get;
            set;
        }

        IIROperator Op
        {
            get;
            set;
        }

        bool IsLeafOperand
        {
            get;
            set;
        }

        /// <summary>
        /// Both uniqueness flags are get-only and cannot be assigned through the interface.
        /// </summary>
        bool UniqueOperand
        {
            get;
        }

        bool HasUniqueChildren
        {
            get;
        }

        String Leaf
        {
            get;
            set;
        }

        String ApplyOperator();

        String ResultantOperand
        {
            get;
        }

        ICollection<IIROperand> Operands
        {
            get;
            set;
        }

        bool AddOperand(IIROperand operand);

        bool RemoveOperand(IIROperand operand);

        bool RemoveOperandByID(String id);

        bool RemoveOperandByName(String name);

   
        IIROperand GetOperand(String id);

        /// <summary>
        /// Operands can be fetched by ID through GetOperand, or in sequence through the
        /// GetNextOperand overloads; ResetOperand has no parameters.
        /// </summary>
        IIROperand GetNextOperand(String name);

        IIROperand GetNextOperand();

        void ResetOperand();
    }
}
