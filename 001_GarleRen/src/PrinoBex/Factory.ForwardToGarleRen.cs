namespace PrinoBex
{
    //------------------------------------------------------------------------
    public class Factory
    {
        /// <summary>
        /// Forwards to the GarleRen factory, so both namespaces share one engine instance.
        /// </summary>
        public static Engine GetInstance()
        {
            return GarleRen.Factory.GetInstance();
        }

        public static void Release()
        {
            GarleRen.Factory.Release();
        }
    }
}
