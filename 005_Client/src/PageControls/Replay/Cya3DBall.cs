using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using SLReplay;

namespace Client.PageControls.Replay
{
    /// <summary>
    /// The ball of the 3D replay: where it is at a frame, read from the play's ball key frames,
    /// and which player carries it (the one within a meter of it while it is low), whose 3D
    /// player then holds it.
    /// </summary>
    public class Cya3DBall
    {
        private const float CarryDistance = 1f;
        private const float CarryHeight = 1.5f;

        public Point3D position { get; private set; }
        /// <summary>The carrier's id in his team's replay, -1 while the ball is free.</summary>
        public int idPlayer { get; private set; }
        public Cya3DPlayer Carrier { get; private set; }

        public Cya3DBall()
        {
            idPlayer = -1;
        }

        public void SetPosition(float x, float y, float z)
        {
            position = new Point3D(x, y, z);
        }

        public void Update(GameReplay play, BallReplay ballReplay, int frameIndex, float dt)
        {
            BallKeyFrame key = LastKey(ballReplay.KeyFrames, frameIndex);
            if (key == null)
                return;
            SetPosition(key.X, key.Y, key.Z);
            idPlayer = -1;
            if (key.Z > CarryHeight)
                return;
            foreach (TeamReplay team in play.TeamsReplay.Values)
            {
                foreach (KeyValuePair<int, PlayerReplay> player in team.PlayersReplay)
                {
                    PlayerKeyFrame p = LastKey(player.Value.KeyFrames, frameIndex);
                    if (p != null && Math.Abs(p.X - key.X) < CarryDistance && Math.Abs(p.Y - key.Y) < CarryDistance)
                    {
                        idPlayer = player.Key;
                        return;
                    }
                }
            }
        }

        public void AttachToPlayer(Cya3DPlayer player, object prefab)
        {
            Carrier = player;
        }

        public void DetachFromPlayer(Cya3DPlayer player, object prefab)
        {
            if (Carrier == player)
                Carrier = null;
        }

        private static T LastKey<T>(List<T> keys, int frameIndex) where T : ObjectKeyFrame
        {
            T last = null;
            foreach (T key in keys)
            {
                if (key.Index > frameIndex)
                    break;
                last = key;
            }
            return last;
        }
    }
}
