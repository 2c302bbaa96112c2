/*
 * String keywords for FTOr, FTAnd, FTAny, FTNot and FTAndNot of IRBooleanOperator; FTNotAny and
 * FTNotAll have no entry.
 */
using CVInfoRetrievalService.DataContract;
using Pelvevel.Utils;
using Pelvevel.InfoRetrieval.Search.Utils;

namespace Pelvevel.InfoRetrieval.Search.Operators
{
    public static class BooleanConstants
    {
        public const string FTOr = "OR";
        public const string FTAnd = "AND";
        public const string FTAny = "ANY";
        public const string FTNot = "NOT";
        public const string FTAndNot = "ANDNOT";
    }
}
