using System;

namespace SimulationServer.Enums
{
    /// <summary>
    /// Passing route size
    /// </summary>
    [Serializable]
    public enum Route_Size
    {
        /// <summary>
        /// UNSIZED is a real size distinct from Undefined.
        /// </summary>
        Undefined = 0,
        SHORT = 1,
        MEDIUM = 2,
        LONG = 3,
        UNSIZED = 4
    }
}
