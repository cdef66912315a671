/*
 * Left 1, Right 2, Straight 3; Parameter_Push uses a different order, so map between them by name.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum PushDirection
    {
        Undefined = 0,
        Left = 1,
        Right = 2,
        Straight = 3
    }
}
