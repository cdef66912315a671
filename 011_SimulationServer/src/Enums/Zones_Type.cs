using System;

namespace SimulationServer.Enums
{
    /// <summary>
    /// Defense zone type
    /// </summary>
    [Serializable]
    public enum Zones_Type
    {
        /// <summary>
        /// Zero means no zone depth was chosen.
        /// </summary>
        Undefined = 0,
        Near = 1,
        Deep = 2
    }
}
