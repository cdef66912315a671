/*
 * Kinds of argument a playbook action can carry, numbered without gaps from 0 to 24.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Playbook_Actions_Arg
    {
        Undefined = 0,
        DIRECTION = 1,
        ROUTE_WR = 2,
        ROUTE_HB = 3,
        ROUTE_TE = 4,
        POSITION = 5,
        JOB = 6,
        TIME = 7,
        STEP = 8,
        GAP = 9,
        PASS_PROTECT = 10,
        PUSH = 11,
        COVER = 12,
        DO_FAKE = 13,
        PURSUIT = 14,
        MAN_COVER = 15,
        ZONE_COVER_NEAR = 16,
        ZONE_COVER_DEEP = 17,
        /// <summary>
        /// NONE (18) is a named member distinct from Undefined (0), which is what an unset field
        /// holds.
        /// </summary>
        NONE = 18,
        GAP_PAIR = 19,
        PLAYER_TYPE = 20,
        MOTION = 21,
        SHIFT = 22,
        CORRIDOR = 23,
        SPECIALTEAM_DIRECTION = 24
    }
}
