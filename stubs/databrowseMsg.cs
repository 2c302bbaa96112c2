/*
 * Stand-in for the maker's databrowseMsg and AppMsg message types, which no registry serves.
 * src/ names them in signatures only, so they hold nothing.
 */
namespace databrowseMsg
{
    public class FacetInfo
    {
    }

    public class StatsInfo
    {
    }

    public class StringParameter
    {
    }
}

namespace AppMsg
{
    public enum IndexServerLanguage
    {
    }
}
