using System;
using System.IO;

namespace GarleRen
{
    /// <summary>
    /// Path and id helpers shared by the asset code.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// Set by the handler that reports an unhandled exception, so a thread's failure is not
        /// reported twice.
        /// </summary>
        public static bool UnhandledExceptionLaunched = false;

        /// <summary>
        /// Forward slashes throughout; null gives "".
        /// </summary>
        public static string FormatPath(string _path)
        {
            return _path == null ? "" : _path.Replace('\\', '/');
        }

        /// <summary>
        /// Back slashes throughout; null gives "".
        /// </summary>
        public static string FormatPathBackSlash(string _path)
        {
            return _path == null ? "" : _path.Replace('/', '\\');
        }

        /// <summary>
        /// 32-bit FNV-1a hash of the string, started from the seed; the same string and seed
        /// always give the same id.
        /// </summary>
        public static uint GenerateIntIdFromString(string _str, uint _seed = 0u)
        {
            uint hash = 2166136261u ^ _seed;
            foreach (char c in _str)
            {
                hash = (hash ^ c) * 16777619u;
            }
            return hash;
        }

        public static int GenerateInt32IdFromString(string _str, uint _seed = 0u)
        {
            return unchecked((int)GenerateIntIdFromString(_str, _seed));
        }

        public static string GetApplicationName()
        {
            return Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        }
    }
}
