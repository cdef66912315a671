/*
 * Lists the playbook actions under comment headings, with every value written explicitly. The
 * numbering has gaps. A cast of an unassigned number such as 12 therefore gives a PlaybookAction
 * that matches no member, and Enum.IsDefined returns false for it.
 */
using System;

namespace SimulationServer.Enums
{
    /// <summary>
    /// List of all the playbook actions
    /// </summary>
    [Serializable]
    public enum PlaybookAction
    {
        Undefined = 0,

        //! OFFENCE
        ROLL_OUT = 1,
        OPTION_PLAY = 2,

        PASSING_ROUTE_SHORT = 3,
        PASSING_ROUTE_MEDIUM = 4,
        PASSING_ROUTE_LONG = 5,

        PASS = 6,
        PASS_PRIORITY = 7,
        PASS_TIMED = 8,
        PITCH = 9,
        HAND_OFF = 10,

        SNAP = 11,


        /// <summary>
        /// 12 is unassigned, and so are 15 and 16 after COUNTER_AND_RUN.
        /// </summary>
        RUN = 13,
        COUNTER_AND_RUN = 14,

        NEXT_TO_QB = 17,

        PASS_PROTECT = 18,
        SCREEN = 19,

        WAIT = 20,

        BACK_PEDAL = 21,

        /// <summary>
        /// 22 and 23 are unassigned between BACK_PEDAL (21) and RUN_BLOCK_LEAD (24).
        /// </summary>
        RUN_BLOCK_LEAD = 24,
        RUN_BLOCK_NEAR = 25,
        RUN_BLOCK_PUSH = 26,
        RUN_BLOCK_PULL = 27,

        //! Defense
        CONTAIN = 28,
        TWIST = 29,
        RUSH_STRAIGHT_UP = 30,
        RUSH = 31,
        GAP_CONTROL = 32,
        /// <summary>
        /// 33 and 34 are unassigned; the blitz members run from 35 to 38.
        /// </summary>
        BLITZ = 35,
        BLITZ_DELAY = 36,
        BLITZ_RUSH = 37,
        FAKE_BLITZ = 38,

        KEY_PLAYER = 39,

        MAN_COVER = 40,
        ZONE_COVER_NEAR = 41,
        ZONE_COVER_DEEP = 42,
        PURSUIT_TYPE = 43,
        FAKE_PASS = 44,
        FAKE_PITCH = 45,
        FAKE_HAND_OFF = 46,

        //! BOTH
        MOTION = 47,
        SHIFT = 48,
        SHIFT_DEFENSE = 49,

        REVERSE = 50,

        BLOCK_AND_RUSH = 51,
        BLOCK_AND_KEEP_CORRIDOR = 52,
        BLOCK_AND_COVER = 53,

        BLOCK_AND_COVER_SAFE = 54,

        NEXT_TO_P = 55,
        PUNT = 56,

        //! SPECIAL TEAM
        RUSH_AND_BLOCK = 57,
        LECTURE_AND_BLOCK = 58,
        BACK_AND_BLOCK = 59,
        RETURN = 60,
        RUSH_RETURN = 61,
        KEEP_CORRIDOR = 62,

        //! RECEPTIONIST
        COVER = 63,
        COVER_SAFE = 64,

        //! KICKER_PUNTER
        LONG_KICK = 65,
        SHORT_KICK = 66,
        ONSIDE_KICK = 67,
        WEDGE = 68,

        /// <summary>
        /// 69 is unassigned between WEDGE (68) and HOLD (70).
        /// </summary>
        HOLD = 70,
        KICK = 71,
        NEXT_TO_HOLDER = 72,
        RUSH_KICKER = 73,

        //! BLOCKER
        BLOCK = 74
    }
}
