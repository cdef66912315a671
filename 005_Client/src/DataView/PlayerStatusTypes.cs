/*
 * Declares four enumerations used by the client's data views: a player's status, a lap count from
 * none to seven, a short-list contract status and a three-step scouting state.
 */
using System.Windows;
using System.Windows.Controls;
using LocalizationLib;
using Client.Utils;
using Server.Sql;
using Client;
using Server;
using Server.Sql.Join;
using Server.Sql.Object;

using System.Windows.Media.Animation;
using Client.SpriteAnimation;


namespace Client.DataView
{
    public enum TypePlayerStatus
    {
        FREE_AGENT = 0,
        TRANSFERABLE,
        SCOUTED,
        MATCHUP
    }

    /// <summary>
    /// Values count up from LAP_NONE at 0, so LAP_SEVEN is 7.
    /// </summary>
    public enum TypeLap
    {
        LAP_NONE = 0,
        LAP_ONE,
        LAP_TWO,
        LAP_THREE,
        LAP_FOUR,
        LAP_FIVE,
        LAP_SIX,
        LAP_SEVEN
    }

    public enum TypeShortListStatus
    {
        UNDEFINED = 0, FREE_AGENT, UNDER_CONTRACT, TRANSFERABLE
    }

    public enum TypeShortTypeScout
    {
        TYPESCOUT_NO = 0, TYPESCOUT_INPROGRESS, TYPESCOUT_YES
    }
}
