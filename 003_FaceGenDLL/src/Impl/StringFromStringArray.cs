using System;

namespace FaceGenDLL.Src.Impl
{
    /// <summary>
    /// Joins the strings with no separator; each one carries its own newline or comma.
    /// </summary>
    class StringFromStringArray
    {
        public static String makeString( string[] strings )
        {
            return String.Concat( strings );
        }
    }
}
