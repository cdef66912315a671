using System;

namespace SimulationServer.Enums
{
    /// <summary>
    /// Type of action in a route
    /// </summary>
    [Serializable]
    public enum Route_Actions_Type
    {
        /// <summary>
        /// Zero means the route step has no action type.
        /// </summary>
        Undefined = 0,
        MOVE_TO = 1,
        CATCHING = 2,
        STOP_AND_WAIT = 3,
        FAKE_MOVE_TO = 4,
        CONTINUE = 5,
        MIRROR = 6
    }
}
