/*
 * Left or right, with the same numbers as Left and Right in Parameter_SpecialTeam_Direction.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Direction
    {
        Undefined = 0,
        Left = 1,
        Right = 2
    }
}
