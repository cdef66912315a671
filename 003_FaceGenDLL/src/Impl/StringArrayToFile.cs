using System;
using System.IO;

namespace FaceGenDLL.Src.Impl
{
    /// <summary>
    /// Writes each string as one line of the file, replacing what it held.
    /// </summary>
    class StringArrayToFile
    {
        public static void writeFile( String fileName , string[] lines )
        {
            File.WriteAllLines( fileName , lines );
        }
    }
}
