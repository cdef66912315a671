/*
 * Gap choices whose integer matches the number in the name, 1 to 11; an unset field reads
 * Undefined.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Gap
    {
        Undefined = 0,
        Gap_1 = 1,
        Gap_2 = 2,
        Gap_3 = 3,
        Gap_4 = 4,
        Gap_5 = 5,
        Gap_6 = 6,
        Gap_7 = 7,
        Gap_8 = 8,
        Gap_9 = 9,
        Gap_10 = 10,
        Gap_11 = 11
    }
}
