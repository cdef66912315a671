/*
 * Corridor choices whose integer equals the number in each name, 1 to 9; zero is Undefined, the
 * unset default.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Corridor
    {
        Undefined = 0,
        Corridor_1 = 1,
        Corridor_2 = 2,
        Corridor_3 = 3,
        Corridor_4 = 4,
        Corridor_5 = 5,
        Corridor_6 = 6,
        Corridor_7 = 7,
        Corridor_8 = 8,
        Corridor_9 = 9
    }
}
