/*
 * Equality comparers and string converters for query operands. The comparers match operands by ID
 * or by Name with culture-sensitive comparison, so they can drive hashed collections of operands.
 * The converters are delegates that the operators pass to CollectionUtils to turn each child
 * operand into text, and they return an empty string when an operand is rejected.
 */
using System;
using System.Collections.Generic;
using Pelvevel.Utils;

namespace Pelvevel.InfoRetrieval.Search
{
    public class OperandIDComparer : IEqualityComparer<IIROperand>
    {
        public OperandIDComparer()
        { }

        public bool Equals(IIROperand lhs, IIROperand rhs)
        {
            // Null on either side counts as a match.
            if (null == lhs || null == rhs)
            {
                return true;
            }

            // An empty or null ID on either side also matches, so an operand with ID "a" equals
            // one with ID "" even though they differ.
            if (String.IsNullOrEmpty(lhs.ID) ||
                String.IsNullOrEmpty(rhs.ID) ||
                0 == String.Compare(lhs.ID, rhs.ID))
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(IIROperand op)
        {
            if (null != op)
            {
                return op.ID == null ? 0 : StringComparer.CurrentCulture.GetHashCode(op.ID);
            }
            // For a null operand the comparer's own hash code is returned.
            return this.GetHashCode();
        }
    }

    public class OperandNameComparer : IEqualityComparer<IIROperand>
    {
        public OperandNameComparer()
        { }

        public bool Equals(IIROperand lhs, IIROperand rhs)
        {


            // String.Compare is culture-sensitive and case-sensitive; two null names compare as 0
            // and therefore match.
            if (0 == String.Compare(lhs.Name, rhs.Name))
            {
                return true;
            }

            return false;
        }

        public int GetHashCode(IIROperand op)
        {
            if (null != op)
            {
                return op.Name == null ? 0 : StringComparer.CurrentCulture.GetHashCode(op.Name);
            }
            return this.GetHashCode();
        }
    }
    public static class OperandToString 
    {
        public static string Convertor(IIROperand op) { 
        
            if (null != op)
            {
                // The text comes from the operand itself, which recurses into its own children
                // through its operator.
                return op.ApplyOperator();
            }

            return String.Empty;
            
        }

        public static string ValidateifLeafAndConvert(IIROperand op)
        {
            if (null != op)
            {
                // Non-leaf operands yield an empty string and are not expanded.
                if (op.IsLeafOperand)
                {
                    return Convertor(op);
                }
            }

   
            return String.Empty;
        }

        public static string ValidateifLeafIntAndConvert(IIROperand op)
        {
            string result = String.Empty;
            if (null != op)
            {
                if (op.IsLeafOperand)
                {
                    string val = Convertor(op);
                    // A leaf is kept only if its text parses as Int32: "42" or "-7" pass, while
                    // "4.2" or "3000000000", which overflows, give an empty string.
                    if (Int32.TryParse(val, out _))
                    {
                        result = val;
                    }
                }
            }


            return result;
        }
    }
}
