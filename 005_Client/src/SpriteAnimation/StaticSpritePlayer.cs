using System;
using System.Windows.Media;
using Client.PageControls.Replay;
using SLReplay;
using SimulationServer.Simulation;
using static SimulationServer.Simulation.PlayerBodyFSMData;

namespace Client.SpriteAnimation
{
    /// <summary>
    /// The player sprites' shared helpers: the team colours put on the pictures' key colour, and
    /// the animation a replayed player's body state is shown with.
    /// </summary>
    public class StaticSpritePlayer
    {
        private static readonly StaticSpritePlayer _instance = new StaticSpritePlayer();

        public static StaticSpritePlayer Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// A pixel of the key colour (keyR, keyG, keyB, keyA), at any shade of it,
        /// takes the primary colour at that shade; a grey one takes the secondary colour at its
        /// brightness; with adapt the result is also blended with the original. Other pixels,
        /// and pixels more transparent than the key, are left as they are.
        /// </summary>
        public Color ChangePixelColor(Color pixel, int keyR, int keyG, int keyB, int keyA, Color primary, Color secondary, bool adapt)
        {
            const int tolerance = 24;
            if (pixel.A == 0 || pixel.A < keyA)
                return pixel;
            double keyMax = Math.Max(keyR, Math.Max(keyG, keyB));
            // The shade of the key the pixel is: its brightest channel against the key's.
            double shade = keyMax == 0 ? 0 : Math.Max(pixel.R, Math.Max(pixel.G, pixel.B)) / keyMax;
            double brightness = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B)) / 255.0;
            Color target;
            double scale;
            if (Math.Abs(pixel.R - keyR * shade) < tolerance && Math.Abs(pixel.G - keyG * shade) < tolerance && Math.Abs(pixel.B - keyB * shade) < tolerance)
            {
                target = primary;
                scale = shade;
            }
            else if (Math.Abs(pixel.R - pixel.G) < 12 && Math.Abs(pixel.G - pixel.B) < 12 && brightness > 0.3)
            {
                target = secondary;
                scale = brightness;
            }
            else
                return pixel;
            Color result = Color.FromArgb(pixel.A, (byte)Math.Min(255, target.R * scale), (byte)Math.Min(255, target.G * scale), (byte)Math.Min(255, target.B * scale));
            if (adapt)
                result = Color.FromArgb(pixel.A, (byte)((result.R + pixel.R) / 2), (byte)((result.G + pixel.G) / 2), (byte)((result.B + pixel.B) / 2));
            return result;
        }

        /// <summary>The animation of a replayed player's body state at a frame.</summary>
        public Anim.State FSMStateToAnimState(Cya3DPlayer player3D, PlayerReplay player, BallReplay ball, int frameIndex, PlayerDirection direction, PlayerDirection opponentDirection, PlayerDirection lookAt, bool afterSnap, Cya3DPlayer opponent, object gameType, bool is3D)
        {
            switch ((PlayerBodyFSM.StateID)player.StateList[frameIndex].EnumValue)
            {
                case PlayerBodyFSM.StateID.MoveTo: return Anim.State.Run;
                case PlayerBodyFSM.StateID.Pass:
                case PlayerBodyFSM.StateID.Pitch: return Anim.State.Pass;
                case PlayerBodyFSM.StateID.HandOff: return Anim.State.HandOff;
                case PlayerBodyFSM.StateID.Snap: return Anim.State.Center;
                case PlayerBodyFSM.StateID.ReceiveBall: return Anim.State.ReceivingRunning;
                case PlayerBodyFSM.StateID.Block: return Anim.State.BlockingOn;
                case PlayerBodyFSM.StateID.Fall:
                case PlayerBodyFSM.StateID.Floor: return Anim.State.FallFront;
                case PlayerBodyFSM.StateID.Punt:
                case PlayerBodyFSM.StateID.Kick:
                case PlayerBodyFSM.StateID.FieldGoal: return Anim.State.Kick;
                case PlayerBodyFSM.StateID.Hold: return Anim.State.KickoffIdle;
                default: return afterSnap ? Anim.State.Run : Anim.State.All;
            }
        }
    }
}
