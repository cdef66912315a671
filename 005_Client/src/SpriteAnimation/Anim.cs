namespace Client.SpriteAnimation
{
    /// <summary>
    /// The player animations of the field views (2D sprites and the 3D players, which map each
    /// state to an engine animset in Cya3DPlayer.Anim2DToAnimset). All stands for any state.
    /// </summary>
    public class Anim
    {
        public enum State
        {
            All,
            Run,
            Receiver,
            BackPedal,
            QBBackPedal,
            BlockingIdle,
            BlockingOn,
            BlockingWin,
            BlockingLose,
            Center,
            CornerBack,
            LineBacker,
            LinemanD,
            LinemanO,
            QuarterBack,
            RunningBack,
            Pass,
            HandOff,
            Kick,
            Kickoff,
            KickoffIdle,
            ReceivingRunning,
            ReceivingStanding,
            Tackle,
            TakeFumble,
            FallBack,
            FallFront,
            FallSide,
            FallSideL,
            FallSideR
        }
    }
}
