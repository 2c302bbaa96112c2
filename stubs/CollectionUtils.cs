/*
 * Stand-in for the maker's Pelvevel.Utils collection helpers, which no registry serves: converts
 * the items of a collection and joins them into a delimited string or gathers them in a HashSet.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvevel.Utils
{
    public static class CollectionUtils
    {
        public delegate TOut TypeConvertor<TOut, TIn>(TIn item);

        /// <summary>
        /// Converts each item and joins the non-empty results with the delimiter; a null or empty
        /// collection gives an empty string.
        /// </summary>
        public static string ConvertItemsToDelimiterSeparatedString<T>(ICollection<T> items, string delimiter, TypeConvertor<string, T> convertor)
        {
            if (items == null || items.Count == 0)
            {
                return string.Empty;
            }

            return string.Join(delimiter, items.Select(item => convertor(item)).Where(text => !string.IsNullOrEmpty(text)));
        }

        public static string StringConvertor(string item)
        {
            return item;
        }

        /// <summary>
        /// A HashSet with the given comparer holding the converted items; empty for a null
        /// collection.
        /// </summary>
        public static HashSet<string> ConvertItemsToHashSetStrings(ICollection<string> items, TypeConvertor<string, string> convertor, IEqualityComparer<string> comparer)
        {
            HashSet<string> result = new HashSet<string>(comparer);
            if (items != null)
            {
                foreach (string item in items)
                {
                    result.Add(convertor(item));
                }
            }
            return result;
        }
    }
}
