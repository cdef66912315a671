/*
 * Straight is 1 here but 3 in PushDirection, so casting the integer between them changes the
 * direction.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Push
    {
        Undefined = 0,
        Straight = 1,
        Left = 2,
        Right = 3
    }
}
