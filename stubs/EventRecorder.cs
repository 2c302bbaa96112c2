/*
 * Stand-in for the maker's Pelvevel.InfoMgmt logger, which no registry serves. It keeps one log
 * level and writes each message at or below that level to standard error.
 */
using System;

namespace Pelvevel.InfoMgmt
{
    public class EventRecorder
    {
        private readonly int logLevel;

        public EventRecorder(int logLevel = 1)
        {
            this.logLevel = logLevel;
        }

        public int GetLogLevel()
        {
            return logLevel;
        }

        public void debugLvl(int level, string format, params object[] args)
        {
            DebugLvl(null, level, format, args);
        }

        public void DebugLvl(string source, int level, string format, params object[] args)
        {
            if (level > logLevel)
            {
                return;
            }

            string message = (args == null || args.Length == 0) ? format : string.Format(format, args);
            Console.Error.WriteLine(string.IsNullOrEmpty(source) ? message : source + ": " + message);
        }
    }
}
