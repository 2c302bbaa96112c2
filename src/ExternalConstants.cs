/*
 * Holds four shared, static string-to-string maps (parameter, parameter value, modifier, modifier
 * value) that outside code fills through public setters and that code in this assembly reads
 * through internal getters. Each setter throws when given a null or empty map, and otherwise keeps
 * the caller's dictionary itself, so later changes the caller makes to it show through the getter.
 * A getter returns null until its setter has run, so setup must come before any reader.
 */
using System;
using System.Collections.Generic;

namespace Pelvevel.InfoRetrieval
{
    public static class ExternalConstants
    {
        private static Dictionary<string, string> paramMap;
        private static Dictionary<string, string> paramValueMap;
        private static Dictionary<string, string> modMap;
        private static Dictionary<string, string> modValueMap;

        public static void SetParameterMap(Dictionary<string, string> argparamMap)
        {
            // Null and zero-count maps are both rejected, so a map once set is never replaced with
            // an empty one.
            if (argparamMap == null || argparamMap.Count == 0)
            {
                throw new Exception("Parameter Map was Empty/Unpopulated!!");
            }
            paramMap = argparamMap;
        }

        public static void SetParameterValueMap(Dictionary<string, string> argparamValueMap)
        {
            if (argparamValueMap == null || argparamValueMap.Count == 0)
            {
                throw new Exception("Parameter Value Map was Empty/Unpopulated!!");
            }
            paramValueMap = argparamValueMap;
        }

        public static void SetModifierMap(Dictionary<string, string> argmodifierMap)
        {
            if (argmodifierMap == null || argmodifierMap.Count == 0)
            {
                throw new Exception("Modifier Map was Empty/Unpopulated!!");
            }
            modMap = argmodifierMap;
        }


        public static void SetModifierValueMap(Dictionary<string, string> argmodifierValueMap)
        {
            if (argmodifierValueMap == null || argmodifierValueMap.Count == 0)
            {
                throw new Exception("Modifier Value Map was Empty/Unpopulated!!");
            }
            modValueMap = argmodifierValueMap;
        }

        /// <summary>
        /// Null if SetParameterMap has not yet been called.
        /// </summary>
        internal static Dictionary<string, string> ParamMap
        {
            get
            {
                return paramMap;
            }
        }

        internal static Dictionary<string, string> ParamValueMap
        {
            get
            {
                return paramValueMap;
            }
        }

        internal static Dictionary<string, string> ModMap
        {
            get
            {
                return modMap;
            }
        }

        internal static Dictionary<string, string> ModValueMap
        {
            get
            {
                return modValueMap;
            }
        }
    }
}
