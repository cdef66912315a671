using System;

namespace FaceGenDLL.Src.Impl
{
    /// <summary>
    /// Base names of the model files under Utilities.ms_modelsLocation, one per part of the head;
    /// PictureBatch adds the extensions. Set by init, after Utilities.init.
    /// </summary>
    class Models
    {
        public static String ms_head;
        public static String ms_eyeR;
        public static String ms_eyeL;
        public static String ms_teethLower;
        public static String ms_teethUpper;
        public static String ms_tongue;

        public static void init()
        {
            ms_head = "Head";
            ms_eyeR = "EyeRight";
            ms_eyeL = "EyeLeft";
            ms_teethLower = "TeethLower";
            ms_teethUpper = "TeethUpper";
            ms_tongue = "Tongue";
        }
    }
}
