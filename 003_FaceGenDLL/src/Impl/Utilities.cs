/*
 * Builds FaceGen data path strings from a root folder and a players subfolder name into shared
 * static fields, which stay null until init runs; init also creates the players folder if it is
 * absent.
 */
using System;
using System.IO;

namespace FaceGenDLL.Src.Impl
{
    class Utilities
    {
        public static String ms_faceGenLocation;
        public static String ms_modelsRelativeLocation;
        public static String ms_fgsRelativeLocation;
        public static String ms_modelsLocation;
        public static String ms_fgsLocation;
        public static String ms_detailsLocation;
        public static String ms_baseFgFileName;
        public static String ms_baseFgFileLocation;

        public static void init(String localPath, String playersLocation)
        {
            ms_faceGenLocation = localPath;
            // A missing root only prints a message, and the paths are still built from it.
            if (!Directory.Exists(ms_faceGenLocation))
            {
                Console.WriteLine("My physical location does not exist!");
            }
            ms_modelsRelativeLocation = "\\Models";
            // Parts are joined with a backslash, so "C:\FG" and "Players" give "C:\FG\Players".
            ms_fgsRelativeLocation = "\\"+playersLocation;
            ms_detailsLocation = ms_faceGenLocation + "\\Detail";
            ms_modelsLocation = localPath+ms_modelsRelativeLocation;
            ms_fgsLocation = localPath + ms_fgsRelativeLocation;
            if (!Directory.Exists(ms_fgsLocation))
            {
                Directory.CreateDirectory(ms_fgsLocation);
            }
            ms_baseFgFileName = "Base.fg";
            ms_baseFgFileLocation = ms_faceGenLocation + "\\" + ms_baseFgFileName;
        }
    }
}
