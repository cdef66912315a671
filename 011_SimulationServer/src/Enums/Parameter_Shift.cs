/*
 * Shift choices Shift1 to Shift7 with matching values 1 to 7; zero is Undefined.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Shift
    {
        Undefined = 0,
        Shift1 = 1,
        Shift2 = 2,
        Shift3 = 3,
        Shift4 = 4,
        Shift5 = 5,
        Shift6 = 6,
        Shift7 = 7
    }
}
