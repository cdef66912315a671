/*
 * Drives one 3D player model through a football replay, frame by frame, from recorded keyframes.
 * Each call to Update reads this player's position, direction and look-at for the frame from the
 * team replay. It syncs ball ownership with the shared Cya3DBall and asks StaticSpritePlayer for
 * the animation state. It then places, turns and animates the engine prefab. State changes go
 * through OnChangeState, which can hold a state for a number of frames, and the run animations are
 * picked by UpdateRunAnim from the speed that UpdatePosition computes. Team colors are static and
 * must be set through InitColors before players are constructed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Client.SpriteAnimation;
using PrinoBex;
using GarleRen;
using static SimulationServer.Simulation.PlayerBodyFSMData;

namespace Client.PageControls.Replay
{
    public class Cya3DPlayer
    {
       

        private const string prefabPath = "3D/Player/Player.prefab";
		/// <summary>
		/// Engine handle returned by LoadObject in the constructor; every engine call on this
		/// player passes it back.
		/// </summary>
		public object m_cyaPrefab { get; private set; }
		private Engine m_cyaEngine;

		/// <summary>
		/// Shared by all players and read only in the constructor, so new colors affect only
		/// players built after they are set.
		/// </summary>
		private static Color s_teamLocalColorShirtAndSox;
		private static Color s_teamLocalColorPants;
		private static Color s_teamAwayColorShirtAndSox;
		private static Color s_teamAwayColorPants;

        /// <summary>
        /// Animation names passed straight to PlayAnim by UpdateRunAnim; the idle one reuses the
        /// same name as the CornerBack animset.
        /// </summary>
        public const string s_idleAnim = "cornerback";
        public const string s_idleBallAnim = "idle_ball";
        public const string s_run7Anim = "run_7";
        public const string s_run9Anim = "run_9";
        public const string s_runBall7Anim = "run_7_ball";
        public const string s_runBall9Anim = "run_9_ball";

        /// <summary>
        /// Speed bands for UpdateRunAnim, in the units of m_speed (distance per dt): up to 0.05
        /// plays idle, up to 8.45 plays run_7, and anything faster plays run_9.
        /// </summary>
        public const float s_IdleMaxSpeed = 0.05f;
        public const float s_MaxRun7Speed = 8.45f;
        /// <summary>
        /// Half of the 2.4 blocking distance; Update places each blocker this far from the midpoint
        /// between the two players.
        /// </summary>
        public const double halfRadiusBlocking = 1.2;

        //GameDatas
        public bool m_bIsPending;
        public bool m_bStopAnimating;
        public bool m_bIsPassedHalfTime;
        private int s_debugPlayerID = -1;
        private const Anim.State m_debugState = Anim.State.All;
        public string Name = "";
        public PlayerTeam playerTeam;
        private Anim.State m_state;
        private string m_animSequence;
        private DateTime m_lastChangeState = DateTime.Now;
        public PlayerDirection Direction { get; private set; }

        private double m_timeStep;
        public float m_speed;

        //Objects
        private Cya3DBall m_ball;

        //GameDatas
        private bool m_hasBall = false;
        private PlayerDirection m_direction;
        private int m_hasBallSinceFrame;
        /// <summary>
        /// Setting it also stamps the frame index at which ownership changed, read back through
        /// HasBallSinceFrame.
        /// </summary>
        public bool HasBall { get { return m_hasBall; } set { m_hasBall = value; m_hasBallSinceFrame = m_CurrentFrameIndex; } }
        public int HasBallSinceFrame { get { return m_hasBallSinceFrame; } }

        public int m_playerID;
        private int m_lastChangeStateFrame;
        /// <summary>
        /// Last frame handled by Update; it lets Update skip repeated frames, and OnChangeState
        /// measures wait durations from it.
        /// </summary>
        private int m_CurrentFrameIndex = 0;
        /// <summary>
        /// Progress of the current turn: degrees already turned, degrees still to turn (-1 when
        /// idle), and the sign of the turn.
        /// </summary>
        private float m_CurrentRotationDone = 0;
        private float m_CurrentRotationToDo = -1f;
        private Int16 m_CurrentRotationDir = 1;
        /// <summary>
        /// Last target heading; a new turn is only planned when this changes.
        /// </summary>
        private float m_angleTarget = 0;
        private bool m_isOnTheField = true;
        /// <summary>
        /// Largest turn, in degrees, applied per frame by UpdateRotation.
        /// </summary>
        public const int RotateSpeed = 7;
        private static float M2Y = 1.0936133f;
        private static float Y2M = 0.9144f;
        public const double dRadToDeg = 180.0 / System.Math.PI;
        /// <summary>
        /// How many frames ahead of the current one the ball is sampled to aim a pass or hand-off.
        /// </summary>
        public const int ballTrajectoryFrames = 20;

        private Vec3 m_oldPos;

        //Helper dictinions
        public static Dictionary<PlayerDirection, float> playerDirectionValues = new Dictionary<PlayerDirection, float>()
        {
            { PlayerDirection.D0, 0f },
            { PlayerDirection.D45, 45f },
            { PlayerDirection.D90, 90f },
            { PlayerDirection.D135, 135f },
            { PlayerDirection.D180, 180f },
            { PlayerDirection.D225, 225f },
            { PlayerDirection.D270, 270f },
            { PlayerDirection.D315, 315f }
        };

        /// <summary>
        /// Added to the facing angle, so a back-pedalling player faces 180 degrees away from the
        /// direction it moves in.
        /// </summary>
        public static Dictionary<Anim.State, float> rotationModificationsStates = new Dictionary<Anim.State, float>()
        {
            { Anim.State.BackPedal, 180f },
            { Anim.State.QBBackPedal, 180f }
        };

        /// <summary>
        /// States in this list take their angle from the look-at direction instead of the movement
        /// direction.
        /// </summary>
        public static List<Anim.State> useLookAtRotationStates = new List<Anim.State>()
        {
            Anim.State.Pass
        };

        /// <summary>
        /// Playback speed set on entering these states; other mapped states are reset to speed 1.
        /// </summary>
        public static Dictionary<Anim.State, float> specialAnimSpeeds = new Dictionary<Anim.State, float>()
        {
            { Anim.State.Kickoff, 1.5f}
        };

        /// <summary>
        /// Duration is in frames, compared with the frames since the state began. WaitIfNextStateIs
        /// lists the next states that must wait, and All makes every next state wait.
        /// </summary>
        public static Dictionary<Anim.State, SpecialWaitStateInfos> specialWaitStates = new Dictionary<Anim.State, SpecialWaitStateInfos>()
        {
            { Anim.State.Pass, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.All} } },
            { Anim.State.ReceivingRunning, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver} } },
            { Anim.State.ReceivingStanding, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver} } },
            { Anim.State.HandOff, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver, Anim.State.Pass} } },
            { Anim.State.TakeFumble, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver} } },
            { Anim.State.Tackle, new SpecialWaitStateInfos(){Duration = 100, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.FallSide, Anim.State.FallSideL, Anim.State.FallSideR, Anim.State.Receiver} } },
            { Anim.State.BlockingLose, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver} } },
            { Anim.State.BlockingWin, new SpecialWaitStateInfos(){Duration = 25, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver} } },
            { Anim.State.Kick, new SpecialWaitStateInfos(){Duration = 50, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver, Anim.State.HandOff} } },
            { Anim.State.Kickoff, new SpecialWaitStateInfos(){Duration = 300, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.All} } },
            { Anim.State.KickoffIdle, new SpecialWaitStateInfos(){Duration = 300, WaitIfNextStateIs = new List<Anim.State>(){Anim.State.Run, Anim.State.Receiver, Anim.State.CornerBack} } }
        };

        private static List<Anim.State> GiveBallStates = new List<Anim.State>()
        {
            Anim.State.Pass,
            Anim.State.Kick
        };

        private static List<Anim.State> OnGroundStates = new List<Anim.State>()
        {
            Anim.State.FallSide,
            Anim.State.FallSideL,
            Anim.State.FallSideR,
            Anim.State.FallBack,
            Anim.State.FallFront,
            Anim.State.Tackle
        };

        /// <summary>
        /// Animset name played on entering each state; states with no entry, such as Run and
        /// Receiver, get their animation from UpdateRunAnim instead.
        /// </summary>
        public static Dictionary<Anim.State, string> Anim2DToAnimset = new Dictionary<Anim.State, string>()
        {
            { Anim.State.BlockingLose, "blocking_lose" },
            { Anim.State.BlockingWin, "blocking_win" },
            { Anim.State.BlockingOn, "blocking_on" },
            { Anim.State.BlockingIdle, "blocking_idle" },
            { Anim.State.QBBackPedal, "qbackpedal" },
            { Anim.State.BackPedal, "backpedal" },
            { Anim.State.Center, "center" },
            { Anim.State.CornerBack, "cornerback" },
            { Anim.State.FallBack, "fallback" },
            { Anim.State.FallFront, "fallfront" },
            { Anim.State.FallSideL, "fallside_L" },
            { Anim.State.FallSideR, "fallside_R" },
            { Anim.State.HandOff, "handoff" },
            { Anim.State.Kickoff, "kickoff" },
            { Anim.State.KickoffIdle, "kickoff_idle" },
            { Anim.State.Kick, "kick" },
            { Anim.State.LineBacker, "linebacker" },
            { Anim.State.LinemanD, "linemand" },
            { Anim.State.LinemanO, "linemano" },
            { Anim.State.Pass, "pass" },
            { Anim.State.QuarterBack, "quaterback" },
            { Anim.State.RunningBack, "runningback" },
            { Anim.State.Tackle, "tackle" },
            { Anim.State.TakeFumble, "takefumble" },
            { Anim.State.ReceivingRunning, "receiverunning" },
            { Anim.State.ReceivingStanding, "receivestanding" }
        };

        /// <summary>
        /// Convert position of the FSM to a sprite direction number to the same space
        /// 
        /// UI orientation
        /// [   1   0   7]
        /// [   2       6]
        /// [   3   4   5]
        /// 
        /// FSM orientation
        /// [   3   2   1]
        /// [   4       0]
        /// [   5   6   7]
        /// </summary>
        /// <param name="LookAt">FSM based orientation</param>
        /// <returns>UI based orientation</returns>
        public static PlayerDirection FSMToSpriteOrientationCoordinates(byte LookAt)
        {
            // Adding 6 modulo 8 maps the FSM grid onto the UI grid: FSM 2 (up) gives 8 % 8 = 0,
            // the UI up cell, and FSM 0 (right) gives 6, the UI right cell.
            return (PlayerDirection)((LookAt + 6) % 8);
        }

        public double TimeStep
        {
            get { return m_timeStep; }
            set
            {
                m_timeStep = value;
            }
        }

        /// <summary>
        /// Assigning the current state does nothing; any other value goes through OnChangeState,
        /// which may refuse it and leave m_state unchanged.
        /// </summary>
        public Anim.State State
        {
            get { return m_state; }
            set
            {
                if (m_state != value)
                {
                    // A refused change is retried naturally, because Update assigns State again on
                    // each new frame until the wait expires.
                    OnChangeState(m_state, value);
                }
            }
        }
        /// <summary>
        /// Skips both the equality check and the wait rules, so the animation restarts even when
        /// the state is unchanged.
        /// </summary>
        public void ForceChangeState(Anim.State nextState)
        {
            OnChangeState(m_state, nextState, true);
        }

        /// <summary>
        /// Change state to the player
        /// </summary>
        /// <param name="oldState">Current state</param>
        /// <param name="nextState">New state</param>
        public void OnChangeState(Anim.State oldState, Anim.State nextState, bool force = false)
        {
            DateTime current = DateTime.Now;
            TimeSpan time = current - m_lastChangeState;
            // Frames spent in the old state. Example: Pass entered at frame 100 and a new state
            // requested at frame 110 gives 10, under Pass's 25, so the change is refused.
            int frameTime = m_CurrentFrameIndex - m_lastChangeStateFrame;

            //Check if the current state is sligthly in time and very special wait state. If it is we should refuse the change.
            if (Cya3DPlayer.specialWaitStates.ContainsKey(oldState) && force == false)
            {
                SpecialWaitStateInfos infos = Cya3DPlayer.specialWaitStates[oldState];
                if (frameTime < infos.Duration)
                {
                    if (infos.WaitIfNextStateIs.Contains(Anim.State.All) || infos.WaitIfNextStateIs.Contains(nextState))
                    {
                        // The requested state is recorded on the shared table entry and the
                        // current state is kept.
                        infos.NextState = nextState;
                        return;
                    }
                }
            }

            if (Cya3DPlayer.Anim2DToAnimset.ContainsKey(nextState))
            {
				m_cyaEngine.PlayAnim(m_cyaPrefab, Cya3DPlayer.Anim2DToAnimset[nextState], null);
                
                // Clearing the remembered sequence makes UpdateRunAnim replay its run or idle
                // animation later instead of assuming it is still playing.
                m_animSequence = "";
            }

            if (Cya3DPlayer.specialAnimSpeeds.ContainsKey(nextState))
            {
                m_cyaEngine.SetAnimSpeed(m_cyaPrefab, specialAnimSpeeds[nextState]);
            }
            else if (Cya3DPlayer.Anim2DToAnimset.ContainsKey(nextState))
            {
                // States with no animset entry keep whatever speed UpdateRunAnim last set.
                m_cyaEngine.SetAnimSpeed(m_cyaPrefab, 1f);
            }
            m_lastChangeState = current;
            // Stamps both the time and the frame of the change; the frame is what the wait check
            // reads.
            m_lastChangeStateFrame = m_CurrentFrameIndex;
            
            m_state = nextState;
        }

        public Cya3DPlayer(PlayerTeam teamType, Cya3DBall ball, int playerID, string playerNumber)
        {
            playerTeam = teamType;
            m_ball = ball;
            m_playerID = playerID;
            m_isOnTheField = true;
            

			m_cyaEngine = Factory.GetInstance();

			m_cyaPrefab = m_cyaEngine.LoadObject(prefabPath, null);
            // The model starts at the origin until Update gives it its first keyframe position.
            m_cyaEngine.SetPosition(m_cyaPrefab, 0, 0, 0);

			Color colorShirtAndSox = default(Color);
			Color pantsColor = default(Color);

			// A team other than TeamA or TeamB keeps the default color for both tints.
			if (teamType == PlayerTeam.TeamA)
			{
				colorShirtAndSox = Cya3DPlayer.s_teamLocalColorShirtAndSox;
				pantsColor = Cya3DPlayer.s_teamLocalColorPants;
			}
			else if (teamType == PlayerTeam.TeamB)
			{
				colorShirtAndSox = Cya3DPlayer.s_teamAwayColorShirtAndSox;
				pantsColor = Cya3DPlayer.s_teamAwayColorPants;
			}
			m_cyaEngine.SetColor(m_cyaPrefab, "Colour_Red", colorShirtAndSox.R, colorShirtAndSox.G, colorShirtAndSox.B);
			m_cyaEngine.SetColor(m_cyaPrefab, "Colour_Blue", pantsColor.R, pantsColor.G, pantsColor.B);
			// The third color channel is always set to white, whatever the team.
			m_cyaEngine.SetColor(m_cyaPrefab, "Colour_Green", 255, 255, 255);

			// The number texture path is built from the player's number string, one texture file
			// per number.
			m_cyaEngine.SetTexture(m_cyaPrefab, "Number", "3D/Textures/Numbers/TextureConfig/" + playerNumber + ".texture");

            HasBall = false;
        }

		/// <summary>
		/// Replaces the four shared team colors read by the constructor.
		/// </summary>
		public static void InitColors(Color teamLocalColorShirtAndSox, Color teamLocalColorPants, Color teamAwayColorShirtAndSox, Color teamAwayColorPants)
		{
			s_teamLocalColorShirtAndSox = teamLocalColorShirtAndSox;
			s_teamLocalColorPants = teamLocalColorPants;
			s_teamAwayColorShirtAndSox = teamAwayColorShirtAndSox;
			s_teamAwayColorPants = teamAwayColorPants;
		}

		/// <summary>
		/// Sets the same four shared colors; models already built keep the colors they were given.
		/// </summary>
		public static void ChangeColors(Color teamLocalColorShirtAndSox, Color teamLocalColorPants, Color teamAwayColorShirtAndSox, Color teamAwayColorPants)
		{
			s_teamLocalColorShirtAndSox = teamLocalColorShirtAndSox;
			s_teamLocalColorPants = teamLocalColorPants;
			s_teamAwayColorShirtAndSox = teamAwayColorShirtAndSox;
			s_teamAwayColorPants = teamAwayColorPants;
		}


		/// <summary>
		/// Adds rot degrees to the current Z rotation and zeroes the X and Y rotations.
		/// </summary>
		public void Rotate(float rot)
		{
			Point3D rotation = m_cyaEngine.GetRotation(m_cyaPrefab);
			m_cyaEngine.SetRotation(m_cyaPrefab, 0.0f, 0.0f, (float)(m_cyaEngine.GetRotation(m_cyaPrefab).Z + rot));
		}



        public void Update(SLReplay.GameReplay play, SLReplay.TeamReplay tReplay, SLReplay.TeamReplay opponentsReplay, Dictionary<int, Cya3DPlayer> opponentContent, int frameIndex, float dt)
        {
            // Calling again with the same frame does nothing, so one frame's rotation step and
            // state change are applied once.
            if (frameIndex == m_CurrentFrameIndex)
                return;

            // The frame is recorded before the on-field check, so hidden players still advance
            // their frame count.
            m_CurrentFrameIndex = frameIndex;

            if (!m_isOnTheField)
                return;

            // frameIndex indexes this player's keyframe, direction, look-at and state lists
            // directly, so it must be within them.
            SLReplay.PlayerReplay player = tReplay.PlayersReplay[m_playerID];
            SLReplay.PlayerKeyFrame keyFrame = player.KeyFrames[frameIndex];
            SLReplay.PlayerKeyFrame nextFrame = null;
            if (player.KeyFrames.Count > frameIndex + 1)
            {
                nextFrame = player.KeyFrames[frameIndex + 1];
            }

            m_direction = FSMToSpriteOrientationCoordinates(tReplay.PlayersReplay[m_playerID].DirectionList[frameIndex].EnumValue);
            PlayerDirection lookAt = FSMToSpriteOrientationCoordinates(tReplay.PlayersReplay[m_playerID].LookAtList[frameIndex].EnumValue);

            if (m_ball != null)
            {
                // The ball is attached or detached only on a change of owner, so the attach call
                // is not repeated every frame.
                if (m_ball.idPlayer == m_playerID)
                {
                    if (!m_hasBall)
                    {
                        HasBall = true;
                        m_ball.AttachToPlayer(this, m_cyaPrefab);
                    }
                    
                }
                else
                {
                    if (m_hasBall)
                    {
                        HasBall = false;
                        m_ball.DetachFromPlayer(this, m_cyaPrefab);
                    }
                }
            }

            Cya3DPlayer opponent = null;
            PlayerDirection opponentDirection = PlayerDirection.D0;
            SLReplay.PlayerReplay opponentPlayer = null;
            if (player.StateList[frameIndex].IsOptionalInfoAvailble)
            {
                int id = (int)player.StateList[frameIndex].OptionalInfo.OpponentPlayerId;
                // Nota. Playerid = 0 don't exist. How to convert it in cya3d to null;
                if ( id != 0)
                {
                    opponentPlayer = opponentsReplay.PlayersReplay[id];
                    opponentDirection = (PlayerDirection)opponentPlayer.DirectionList[frameIndex].EnumValue;
                    opponent = opponentContent[id];
                }
            }

            // Frames up to and including the snap frame count as before the snap.
            bool afterSnap = frameIndex > play.SnapFrameIndex;
           
            State = StaticSpritePlayer.Instance.FSMStateToAnimState( this, player, play.BallReplay, frameIndex, m_direction, opponentDirection, lookAt, afterSnap, opponent, tReplay.GameType, true);

			if (m_cyaPrefab != null )
            {
                // Blocking players face their opponent and are spaced from it, and this path
                // returns early. Position, speed, turning and run animation are not updated on
                // these frames.
                if (State == Anim.State.BlockingLose || State == Anim.State.BlockingIdle || State == Anim.State.BlockingWin)
                {
                    if (opponent != null)
                    {
                        SLReplay.PlayerKeyFrame opponentFrame = opponentPlayer.KeyFrames[frameIndex];
                        Point3D oppPos = new Point3D(opponentFrame.X, opponentFrame.Y, opponentFrame.Z);
                        m_cyaEngine.SetLookAt(m_cyaPrefab, (float)oppPos.X, (float)oppPos.Y, (float)oppPos.Z, 0f, 0f, 1f, 90 );

                        //Make sure distance never gets smaller than othello states :D
                        Vector3D dist = oppPos - new Point3D(keyFrame.X, keyFrame.Y, keyFrame.Z);
                        // Example: self at (0,0), opponent at (2,0). The distance is 2, the
                        // midpoint is (1,0) and the unit vector is (1,0), so the player is placed
                        // at (1 - 1.2, 0) = (-0.2, 0). That is 1.2 back from the midpoint.
                        if (dist.Length <= 2.4)
                        {
                            Point3D pt = new Point3D((keyFrame.X + (opponentFrame.X - keyFrame.X) / 2), (keyFrame.Y + (opponentFrame.Y - keyFrame.Y) / 2), 0);
                            dist.Normalize();
							m_cyaEngine.SetPosition(m_cyaPrefab, (float)(pt.X - dist.X * halfRadiusBlocking), (float)(pt.Y - dist.Y * halfRadiusBlocking), 0.0f);
						}
                        else
                        {
							m_cyaEngine.SetPosition(m_cyaPrefab, keyFrame.X, keyFrame.Y, 0.0f);
                        }
                        return;
                    }
                }

                //Update direction of player
                UpdatePosition(dt, keyFrame.X, keyFrame.Y, 0.0f, frameIndex);
                // Rotation comes after UpdatePosition because the pass branch aims from m_oldPos,
                // which UpdatePosition has just set to this frame's position.
                UpdateRotation(frameIndex, lookAt, play.BallReplay);
                UpdateRunAnim();
            }
		}

        /// <summary>
        /// Forces speed to zero so a running or receiving player switches to the idle animation.
        /// </summary>
        public void UpdateEnd()
        {
            if (m_cyaPrefab != null)
            {
                m_speed = 0;
                UpdateRunAnim();
            }
	    }

        /// <summary>
        /// m_isOnTheField gates Update, so a hidden player is neither moved nor animated until
        /// shown again.
        /// </summary>
        public void Show()
        {
            m_isOnTheField = true;
            m_cyaEngine.SetVisible(m_cyaPrefab, true);
        }

        public void Hide()
        {
            m_isOnTheField = false;
            m_cyaEngine.SetVisible(m_cyaPrefab, false);
        }

        public void UpdatePosition(float dt, float x, float y, float z, int iFrameIndex)
        {
			Vec3 newPos = new Vec3(x, y, z);
            // On the first two frames, or before any previous position exists, the speed is zero.
            if (m_oldPos == null || iFrameIndex < 2)
            {
                m_speed = 0;
            }
            else
            {
				Vec3 dist = newPos - m_oldPos;
				// Speed is the straight-line distance since the last call divided by dt. Example:
				// moving 0.5 in a dt of 0.1 gives 5, which is in the run_7 band.
				m_speed = dist.length / dt;
            }
            m_cyaEngine.SetPosition(m_cyaPrefab, x, y, z);
            m_oldPos = newPos;
        }

        public void UpdateRunAnim()
        {
            // Only Run and Receiver are driven by speed; other states keep the animation
            // OnChangeState started.
            if( m_state != Anim.State.Receiver && m_state != Anim.State.Run)
            {
                return;
            }
            string run7Anim = s_run7Anim;
            string run9Anim = s_run9Anim;
            string idleAnim = s_idleAnim;
            if (m_hasBall)
            {
                run7Anim = s_runBall7Anim;
                run9Anim = s_runBall9Anim;
            }

            // An animation is restarted only when the chosen name differs from m_animSequence, so
            // it plays on without resetting each frame.
            if (m_speed <= s_IdleMaxSpeed)
            {
                if (m_animSequence != idleAnim)
                {
					m_cyaEngine.PlayAnim(m_cyaPrefab, idleAnim, null);
					m_animSequence = idleAnim;
                }

            } else if (m_speed <= s_MaxRun7Speed)
            {
                if (m_animSequence != run7Anim)
                {
					m_cyaEngine.PlayAnim(m_cyaPrefab, run7Anim, null);
					m_animSequence = run7Anim;
                }
            } else if (m_animSequence != run9Anim)
            {
                m_cyaEngine.PlayAnim(m_cyaPrefab, run9Anim, null);

                m_animSequence = run9Anim;
            }

            // Playback scales with speed. Example: speed 5 on run_7 plays at 5 / 7.6, about 0.66,
            // and speed 9.3 on run_9 plays at 1.0.
            if (m_animSequence == run7Anim)
                m_cyaEngine.SetAnimSpeed(m_cyaPrefab, m_speed / 7.6f);
            else if (m_animSequence == run9Anim)
                m_cyaEngine.SetAnimSpeed(m_cyaPrefab, m_speed / 9.3f);
        }

        public void UpdateRotation(int frameIndex, PlayerDirection lookAt, SLReplay.BallReplay ballReplay)
        {
            float angle = 0f;
                
            // This branch catches Pass before the look-at branch below. It aims at where the ball
            // will be 20 frames later, clamped to the ball's last keyframe.
            if (m_state == Anim.State.Pass || m_state == Anim.State.HandOff)
            {
                //Rotate the upper part of the body when a player is passung or giving the ball (to match with the ball launch)
                SLReplay.BallKeyFrame ballKeyFrame = ballReplay.KeyFrames[((frameIndex + ballTrajectoryFrames) < ballReplay.KeyFrames.Count) ? (frameIndex + ballTrajectoryFrames) : (ballReplay.KeyFrames.Count-1)];
                // Ball straight along +X: atan2 gives 0, plus 90 is 90, so angle is 270 and the
                // target below becomes 90.
                angle = (float)(360 - ((System.Math.Atan2(ballKeyFrame.Y - m_oldPos.y, ballKeyFrame.X - m_oldPos.x) * dRadToDeg + 90.0) % 360));
            }
            else if (useLookAtRotationStates.Contains(m_state))
            {
                // The look-at branch applies to listed states not already handled above, with the
                // same back-pedal offset rule.
                angle = rotationModificationsStates.ContainsKey(m_state) ? playerDirectionValues[lookAt] + rotationModificationsStates[m_state] : playerDirectionValues[lookAt];
            }
            else
            {
                // Example: direction D90 gives an angle of 90; in BackPedal it becomes 270.
                angle = rotationModificationsStates.ContainsKey(m_state) ? playerDirectionValues[m_direction] + rotationModificationsStates[m_state] : playerDirectionValues[m_direction];
            }

            // Converts to the engine's heading: 90 gives a target of 270, and 0 gives 360, not 0.
            float angleTarget2 = (360f - angle % 360f);
            if (frameIndex > 1)
            {
                if (m_angleTarget != angleTarget2)
                {
                    m_angleTarget = angleTarget2;
                    m_CurrentRotationDone = 0;
                    // The current Z is first brought into 0 to 360: for example -30 % 360 is -30,
                    // and (360 - 30) % 360 is 330. RotationFromTo then returns the amount to turn
                    // and sets the turn direction.
                    m_CurrentRotationToDo = Server.Sql.Tool.Stat.SLReplayTools.RotationFromTo((360f + (float)m_cyaEngine.GetRotation(m_cyaPrefab).Z % 360f) % 360f, angleTarget2, out m_CurrentRotationDir);
                }
                if (m_CurrentRotationToDo > 0)
                {

                    // Turns at most 7 degrees a frame. Example: a 20 degree turn goes 7 and 14,
                    // then the last 6, and then resets to -1.
                    if (m_CurrentRotationDone + RotateSpeed < m_CurrentRotationToDo)
                    {
                        Rotate(RotateSpeed * m_CurrentRotationDir);
                        m_CurrentRotationDone += RotateSpeed;
                    }
                    else
                    {
                        Rotate(m_CurrentRotationDir * (m_CurrentRotationToDo - m_CurrentRotationDone));
						m_CurrentRotationDone = m_CurrentRotationToDo;
                        m_CurrentRotationToDo = -1;
                    }
                }
            }
            else
            {
                // On the first two frames the model snaps straight to the target and any turn in
                // progress is dropped.
                m_CurrentRotationToDo = -1;
                m_CurrentRotationDone = m_CurrentRotationToDo;

                m_cyaEngine.SetRotation(m_cyaPrefab, 0, 0, angleTarget2);
            }
        }
      
    }

}
