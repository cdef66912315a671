using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using PrinoBex;
using SLReplay;

namespace Client.PageControls.Replay
{
    /// <summary>
    /// The ball of the 3D replay, an engine object: where it is at a frame, read from the play's
    /// ball key frames, and which player carries it (the key frame's IdPlayer), whose 3D player
    /// then holds it: the engine ball goes onto the carrier and the ball's position
    /// (which the camera follows) is the carrier's.
    /// </summary>
    public class Cya3DBall
    {
        private const string prefabPath = "3D/Ball/Ball.prefab";
        private const string carryBone = "Ball";

        private readonly Engine m_cyaEngine;
        public object m_cyaPrefab { get; private set; }

        public Point3D position { get; private set; }
        /// <summary>The carrier's id in his team's replay, -1 while the ball is free.</summary>
        public int idPlayer { get; private set; }
        public Cya3DPlayer Carrier { get; private set; }

        public Cya3DBall()
        {
            idPlayer = -1;
            m_cyaEngine = Factory.GetInstance();
            m_cyaPrefab = m_cyaEngine.LoadObject(prefabPath, null);
        }

        public void SetPosition(float x, float y, float z)
        {
            m_cyaEngine.SetPosition(m_cyaPrefab, x, y, z);
            position = Carrier != null ? m_cyaEngine.GetPosition(Carrier.m_cyaPrefab) : new Point3D(x, y, z);
        }

        public void Update(GameReplay play, BallReplay ballReplay, int frameIndex, float dt)
        {
            BallKeyFrame key = LastKey(ballReplay.KeyFrames, frameIndex);
            if (key == null)
                return;
            SetPosition(key.X, key.Y, key.Z);
            // The replay stores the carrier (ReplayLogger.AddBallKeyframe), 0 while the ball is free;
            // his id is his key in his team's replay.
            idPlayer = key.IdPlayer == 0 ? -1 : (int)key.IdPlayer;
            // A carrier no longer on the field (hidden players are not updated) lets go of it here.
            if (idPlayer == -1 && Carrier != null)
                DetachFromPlayer(Carrier, Carrier.m_cyaPrefab);
        }

        public void AttachToPlayer(Cya3DPlayer player, object prefab)
        {
            Carrier = player;
            m_cyaEngine.Attach(m_cyaPrefab, prefab, carryBone);
        }

        public void DetachFromPlayer(Cya3DPlayer player, object prefab)
        {
            if (Carrier == player)
            {
                Carrier = null;
                m_cyaEngine.Detach(m_cyaPrefab);
            }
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
