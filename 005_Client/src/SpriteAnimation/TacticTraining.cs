/*
 * Declares sprite-animation types: player positions used by the state machine, a struct of three
 * floats, team and side selectors, and the state identifiers.
 */
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;
using Server.Sql;
using Client.SpriteAnimation;
using Client.PageControls.Replay;
using LocalizationLib;

namespace Client.SpriteAnimation
{
    /// <summary>
    /// Undefined is 0 and the positions count up from 1, so K is 18.
    /// </summary>
    public enum FSMJob
    {
        Undefined = 0,
        QB,
        HB,
        FB,
        WR,
        TE,
        C,
        G,
        T,
        DT,
        NT,
        DE,
        OLB,
        MLB,
        CB,
        SS,
        FS,
        P,
        K
    }
    
    internal struct HLS
    {
        public float h;
        public float l;
        public float s;
    }

    public enum PlayerTeam
    {
        TeamA = 0,
        TeamB
    }
    public enum Side
    {
        Left = 0,
        Right
    }

    /// <summary>
    /// Pending is 0, so a default-initialized state ID reads as Pending.
    /// </summary>
    public enum FSMStateID
    {
        Pending = 0,
        Placement,
        MoveTo,
        Stop,
        Pass,
        Pitch,
        HandOff,
        Snap,
        ReceiveBall,
        Block,
        Fall,
        Punt,
        Kick,
        FieldGoal,
        Hold,
        Floor
    }
}
