/*
 * Declares shared client contracts and playbook enumerations: a callback that takes a full team
 * game and a name, an interface of routed-event handlers for acting on a character profile, and
 * enums for gap pairs, special-team direction, playbook actions and zone depth.
 */
using System.Windows.Controls;
using LocalizationLib;
using System.Windows;

using Server.Sql.Object;
using Client.Utils;
using Server.Sql;
using Server.Sql.Join;
using Server;

namespace Client
{
    public delegate void GameValidation(SqlFullTeamGame game, string name);

    /// <summary>
    /// Every member has the RoutedEventHandler shape, so an implementation's methods can be
    /// attached directly to WPF Click events.
    /// </summary>
    public interface ICharacterProfile
    {
        void OnLoginCharater(object sender, RoutedEventArgs e);
        void OnModifyCharacter(object sender, RoutedEventArgs e);
        void OnModifyTeam(object sender, RoutedEventArgs e);
        void OnDeleteCharater(object sender, RoutedEventArgs e);
        void OnBuyBoost(object sender, RoutedEventArgs e);
    }

    /// <summary>
    /// Undefined is 0, so an unset value reads as Undefined; the other values follow from 1 in
    /// declaration order.
    /// </summary>
    public enum Parameter_Gap_Pair
    {
        Undefined = 0,
        GapPair86,
        GapPair64,
        GapPair42,
        GapPair23,
        GapPair35,
        GapPair57,
        GapPair79
    }
    public enum Parameter_SpecialTeam_Direction
    {
        Undefined = 0,
        Left,
        Right,
        Center
    }
    /// <summary>
    /// The explicit numbers leave gaps: SNAP is 11 but RUN is 13. Implicit members continue from
    /// the last explicit one, so FAKE_PITCH is 45 and WEDGE is 68.
    /// </summary>
    public enum Playbook_Actions
    {
        Undefined,
        ROLL_OUT,
        OPTION_PLAY,
        PASSING_ROUTE_SHORT,
        PASSING_ROUTE_MEDIUM,
        PASSING_ROUTE_LONG,
        PASS,
        PASS_PRIORITY,
        PASS_TIMED,
        PITCH,
        HAND_OFF,
        SNAP,
        RUN = 13,
        COUNTER_AND_RUN = 14,
        NEXT_TO_QB = 17,
        PASS_PROTECT = 18,
        SCREEN = 19,
        WAIT = 20,
        BACK_PEDAL = 21,
        RUN_BLOCK_LEAD = 24,
        RUN_BLOCK_NEAR = 25,
        RUN_BLOCK_PUSH = 26,
        RUN_BLOCK_PULL = 27,
        CONTAIN = 28,
        TWIST = 29,
        RUSH_STRAIGHT_UP = 30,
        RUSH = 31,
        GAP_CONTROL = 32,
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
        FAKE_PITCH,
        FAKE_HAND_OFF,
        MOTION,
        SHIFT,
        SHIFT_DEFENSE,
        REVERSE,
        BLOCK_AND_RUSH,
        BLOCK_AND_KEEP_CORRIDOR,
        BLOCK_AND_COVER,
        BLOCK_AND_COVER_SAFE,
        NEXT_TO_P,
        PUNT,
        RUSH_AND_BLOCK,
        LECTURE_AND_BLOCK,
        BACK_AND_BLOCK,
        RETURN,
        RUSH_RETURN,
        KEEP_CORRIDOR,
        COVER,
        COVER_SAFE,
        LONG_KICK,
        SHORT_KICK,
        ONSIDE_KICK,
        WEDGE,
        /// <summary>
        /// Set explicitly to 70, so 69 has no member, and KICK through BLOCK run from 71 to 74.
        /// </summary>
        HOLD = 70,
        KICK,
        NEXT_TO_HOLDER,
        RUSH_KICKER,
        BLOCK
    }

    public enum Zones_Type
    {
        Undefined = 0,
        Near,
        Deep
    }

}
