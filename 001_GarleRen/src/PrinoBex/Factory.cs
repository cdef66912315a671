using PrinoBex;
using GarleRen;

namespace PrinoBex
{
    /// <summary>
    /// Lazily created single Taltevia instance. Release only drops the reference, and the next
    /// GetInstance builds a new one.
    /// </summary>
    public class Factory
    {
        private static  Taltevia        s_instance = null;

        public static Engine GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new Taltevia();
            }
            return s_instance;
        }

        public static void Release()
        {
            s_instance = null;
        }
    }
}
