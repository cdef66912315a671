/*
 * Motion choices P1 to P5, numbered 1 to 5; zero is Undefined.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Motion
    {
        Undefined = 0,
        P1 = 1,
        P2 = 2,
        P3 = 3,
        P4 = 4,
        P5 = 5
    }
}
