/*
 * Standard .NET DateTime format specifiers, universal sortable and sortable, used for formatting
 * date values.
 */
using Microsoft.Win32;


namespace Pelvevel.InfoRetrieval.Search.Utils
{
    public static class HelperConsts
    {
        public const string UnivDateTimePattern = "u"; //yyyy-MM-dd HH:mm:ss'Z'
        public const string DateTimePattern = "s"; //yyyy-MM-dd'T'HH:mm:ss
    }
}
