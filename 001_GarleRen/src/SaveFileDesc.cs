/*
 * Describes a file by its relative path, absolute path and last write time, with equality decided
 * by the relative path alone, ignoring letter case.
 */
using System;

namespace GarleRen
{
    public class SaveFileDesc : IEquatable<SaveFileDesc>
    {
        public SaveFileDesc(string _relative, string _absolute, DateTime _lastWrite)
        {
            Relative = _relative;
            Absolute = _absolute;
            LastWriteTime = _lastWrite;
        }

        public bool Equals(SaveFileDesc other)
        {
            // Lowercasing both sides makes paths that differ only in case, such as "Data/A.txt"
            // and "data/a.txt", equal.
            return other.Relative.ToLower() == Relative.ToLower();
        }

        public override int GetHashCode()
        {
            // The hash uses the same lowercased path as Equals, so equal descriptors hash alike in
            // sets and dictionaries.
            return (int)Misc.GenerateIntIdFromString(Relative.ToLower(), 1u);
        }



        public string Relative { get; set; }
        public string Absolute { get; set; }
        public DateTime LastWriteTime { get; set; }
    }
}
