/*
 * Left and Right match the numbers in Parameter_Direction; Center, 3, exists only here.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_SpecialTeam_Direction
    {
        Undefined = 0,
        Left = 1,
        Right = 2,
        Center = 3
    }
}
