/*
 * Pursuit styles numbered 1 to 3; an unset field reads as Undefined (0).
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Pursuit
    {
        Undefined = 0,
        Balanced = 1,
        Aggressive = 2,
        Conservative = 3
    }
}
