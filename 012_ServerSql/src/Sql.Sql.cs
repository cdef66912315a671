/*
 * Declares a serializable enumeration of game types whose integer values follow declaration order.
 */
using System;

namespace Server.Sql
{
    [Serializable]
    public enum TypeGame
    {
        /// <summary>
        /// Zero is the default for an unset TypeGame field, so such a value reads as Undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Later members count up from here, so DEFENCE_TEST is 2; inserting a member shifts every
        /// later value.
        /// </summary>
        ATTACK_TEST = 1,
        DEFENCE_TEST,

        SINGLEBACK,
        I_FORM,

        NEAR,
        FAR,

        WEAK_I,
        STRONG_I,
        FULL_HOUSE,
        WING_T,
        WISHBONE,
        FLEXBONE,
        PRO_SET,
        POWER_I,
        SHOTGUN,
        GOAL_LINE_OFF,
        SPEAD,
        PISTOL,

        GOAL_LINE_DEF,
        _5_2,
        _4_3,
        _3_4,
        _4_4,
        _4_6,
        _4_2_5,
        _3_3_5,
        NICKEL,
        DIME,
        QUARTER,

        PUNT,
        KICK_OFF,
        PUNT_RETURN,
        KICK_OFF_RETURN,
        FIELD_GOAL,
        FIELD_GOAL_BLOCK,

        DOUBLE_TE,
        DOLLAR,
        _2_4_5,
        _1_5_5
    }
}
