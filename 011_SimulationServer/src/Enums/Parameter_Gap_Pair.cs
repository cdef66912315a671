/*
 * Gap pair choices numbered 1 to 7 in declaration order, so the integer of GapPair86 is 1, not 86.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Gap_Pair
    {
        Undefined = 0,
        GapPair86 = 1,
        GapPair64 = 2,
        GapPair42 = 3,
        GapPair23 = 4,
        GapPair35 = 5,
        GapPair57 = 6,
        GapPair79 = 7,
    }
}
