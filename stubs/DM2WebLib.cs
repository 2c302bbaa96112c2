/*
 * Stand-in for the maker's DM2WebLib, which no registry serves: the stream base that ExportStream
 * derives from, the types IQueryLayer names, and the date, path and client-name helpers that the
 * field populators call. ClientNameUtil is a plain stand-in for the central server's client
 * lookup: an in-memory table from client id to name.
 */
using System;
using System.Collections.Concurrent;

namespace DM2WebLib
{
    public abstract class CVStream
    {
        protected readonly string name;

        protected CVStream(string name)
        {
            this.name = name;
        }
    }

    public class ExportResultsInput
    {
    }

    public class EvDebugDM2Wrapper
    {
    }
}

namespace DM2WebLib.Utils
{
    public static class Helpers
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Whole seconds since 1970-01-01 UTC.
        /// </summary>
        public static long DateTimeToUnixTime(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        /// <summary>
        /// The url keeps the file's path; folderPath gets its folder, the part before the last
        /// '\' or '/', or an empty string when there is none.
        /// </summary>
        public static void getPaths(ref string url, ref string folderPath)
        {
            int cut = string.IsNullOrEmpty(url) ? -1 : url.LastIndexOfAny(new[] { '\\', '/' });
            folderPath = cut >= 0 ? url.Substring(0, cut) : string.Empty;
        }
    }

    public static class ClientNameUtil
    {
        private static readonly ConcurrentDictionary<uint, string> clientNames = new ConcurrentDictionary<uint, string>();

        public static void setClientName(uint clientId, string clientName)
        {
            clientNames[clientId] = clientName;
        }

        /// <summary>
        /// The client's name, or an empty name for an id the table does not hold.
        /// </summary>
        public static string getClientName(uint clientId)
        {
            string clientName;
            return clientNames.TryGetValue(clientId, out clientName) ? clientName : string.Empty;
        }
    }
}
