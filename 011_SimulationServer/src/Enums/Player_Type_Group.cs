/*
 * Player groups numbered 1 to 10 from QB to K; zero, the unset value, is Undefined.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Player_Type_Group
    {
        Undefined = 0,
        QB = 1,
        HB = 2,
        WR = 3,
        TE = 4,
        OL = 5,
        DL = 6,
        LB = 7,
        DB = 8,
        P = 9,
        K = 10
    }
}
