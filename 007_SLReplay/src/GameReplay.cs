/*
 * Records one play: each team's player keyframes, the ball keyframes, the situation at the snap
 * and a list of events. The Add* methods run while the play is being captured. Each event is
 * stamped with the current BallLastKeyIndex, so ball keyframes must be added before the events
 * that belong to them. Team scores, the kickoff/extra-point flag and the formatted clock are
 * computed on first read and cached. WriteDataTo and SetDataFrom must keep the same field order,
 * and DeepClone copies through that pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class GameReplay : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		/// <summary>
		/// Cached result of IsContainingXPorKickOff; null means not yet computed.
		/// </summary>
		private bool? _isContainingXPorKickOff = null;
		/// <summary>
		/// Per-team cache for GetTeamScore, filled on first request for each team index; entries
		/// are never removed.
		/// </summary>
		private Dictionary<int, ushort> _scoreDic = new Dictionary<int, ushort>();

		public Dictionary<int, TeamReplay> TeamsReplay
		{
			get;
			private set;
		}
		public BallReplay BallReplay
		{
			get;
			private set;
		}

		public float StartTimeInSeconds
		{
			get;
			private set;
		}
		public float DurationInSeconds
		{
			get;
			set;
		}
		public GameReplayState State
		{
			get;
			private set;
		}

		public ActionList Actions
		{
			get;
			private set;
		}
        
        /// <summary>
        /// One frame per ball keyframe, so this counts ball samples, not player samples.
        /// </summary>
        public int FrameCount
        {
            get { return this.BallReplay.KeyFrames.Count; }
        }

        public bool IsPassGame
        {
            // True as soon as any recorded event has type Pass.
            get { return Actions._Container.Any(rEvent => rEvent.Type == ReplayActionType.Pass); }
        }

        public IEnumerable<int> TeamIds
        {
            get { return TeamsReplay.Keys; }
        }

        /// <summary>
        /// Sums each team's PlayerCount, i.e. the number of distinct player ids that received at
        /// least one keyframe.
        /// </summary>
        public int PlayerCount
        {
            get
            {
                int c = 0;
                foreach (TeamReplay t in TeamsReplay.Values)
                {
                    c += t.PlayerCount;
                }
                return c;
            }
        }

        /// <summary>
        /// Starts at -1 from the default constructor and is written and read unchanged by
        /// serialization.
        /// </summary>
        public int SnapFrameIndex
        {
            get;
            set;
        }

        /// <summary>
        /// The frame number stamped on every new event; it is 0 both before any ball keyframe and
        /// after the first one.
        /// </summary>
        public int BallLastKeyIndex
        {
            get { return this.BallReplay.LastKeyIndex;}
        }

        #region Properties
        /// <summary>
        /// Scans events in order and stops at the first KickOff or the first ScoreAction of type
        /// ExtraPoint; the answer is cached, so events added later are not seen.
        /// </summary>
        public bool IsContainingXPorKickOff
        {
            get
            {
                if (!_isContainingXPorKickOff.HasValue)
                {
                    bool contains = false;

                    foreach (ReplayAction ac in Actions.GetContainer())
                    {
                        if (ac.Type == ReplayActionType.KickOff)
                        {
                            contains = true;
                            break;
                        }
                        if (ac.Type == ReplayActionType.ScoreAction)
                        {
                            ScoreAction sc = ac as ScoreAction;
                            if (sc != null)
                            {
                                // Score events of other types do not set the flag.
                                if (sc.TypeScore == ScoreAction.ScoreType.ExtraPoint)
                                {
                                    contains = true;
                                    break;
                                }
                            }
                        }
                    }

                    _isContainingXPorKickOff = contains;
                }
                return _isContainingXPorKickOff.Value;
            }
        }
        #endregion

        /// <summary>
        /// Plays with a kickoff or extra point show "_" instead of the down-distance-owner-hash
        /// text from State.
        /// </summary>
        public string StateFormated
		{
			get
			{
				if (IsContainingXPorKickOff)
				{
					return "_";
				}
				return State.ToString();
			}
		}

		/// <summary>
		/// Fifteen minutes in seconds, the quarter length used to derive the game clock.
		/// </summary>
		private readonly int m_quarterDurationInSecond = 60 * 15;

		public GameReplay()
		{
			TeamsReplay = new Dictionary<int, TeamReplay>();
			BallReplay = new BallReplay();
			State = new GameReplayState();
			Actions = new ActionList();
            // -1 means no snap frame has been assigned.
            SnapFrameIndex = -1;
		}

		public GameReplay(double startTimeInSeconds,
						  int currentQuarter, int currentDown,
						  byte yardToCover, String halfFieldOwner,
						  byte hashMark)
			: this()
		{
			StartTimeInSeconds = (float)startTimeInSeconds;
			// Quarter, down, yards, half-field owner and hash mark go straight into State.
			State.Set(currentQuarter, currentDown, yardToCover, halfFieldOwner, hashMark);
		}

		/// <summary>
		/// Adds ScoreByPlayerId totals for every player id of the team, e.g. players 3 and 5 with
		/// totals 6 and 1 give 7, and a player with no score event adds nothing. The result is
		/// cached per team. An index missing from TeamsReplay throws KeyNotFoundException.
		/// </summary>
		public ushort GetTeamScore(int teamIndex)
		{
            if (!_scoreDic.ContainsKey(teamIndex))
            {
                ushort value = 0;
                foreach (int id in TeamsReplay[teamIndex].PlayerIDs)
                {
                    // Player ids are int dictionary keys here but uint in the score totals, hence
                    // the cast.
                    if (Actions.ScoreByPlayerId.ContainsKey((uint)id))
                    {
                        value += Actions.ScoreByPlayerId[(uint)id];
                    }
                }
                _scoreDic.Add(teamIndex, value);
            }
            return _scoreDic[teamIndex];
		}

		/// <summary>
		/// Creates the team entry only if absent, so repeated calls are harmless.
		/// </summary>
		public void AddTeam(int teamIndex)
		{
			if (!TeamsReplay.ContainsKey(teamIndex))
			{
				TeamsReplay.Add(teamIndex, new TeamReplay());
			}
		}

		public void AddPlayerKeyframe(int teamIndex, ulong playerID, PlayerKeyFrame key, ReplayFrameInfo keyUncompressed)
		{
			// The team is created on its first keyframe; playerID is narrowed to int to match the
			// player dictionary keys.
			AddTeam(teamIndex);
			TeamsReplay[teamIndex].Add((int)playerID, key, keyUncompressed);
		}

		public void AddBallKeyframe(BallKeyFrame key)
		{
			BallReplay.Add(key);
		}

		public void AddPass(ulong senderID, ulong receiverID, sbyte progression)
		{
            // Progressions of 121 to 127 only print a console line; the pass is still recorded.
            if (progression > 120)
            {
                System.Console.WriteLine("Arg!");
            }

            // Ids are narrowed to uint and the ball frame to ushort for every event type below.
            Actions.Add(new Pass((ushort)BallLastKeyIndex, (uint)senderID, (uint)receiverID, progression));
		}

        public void AddPassFailed(ulong senderID, PassFailed.FailureType typeFailure)
        {
            Actions.Add(new PassFailed((ushort)BallLastKeyIndex, (uint)senderID, typeFailure));
        }


		public void AddReception(ulong runnerID, sbyte progressionInYard)
		{
			Actions.Add(new Reception((ushort)BallLastKeyIndex, (uint)runnerID, progressionInYard));
		}

		public void AddTackle(ulong tacklerID, ulong targetID, sbyte progression)
		{
			Actions.Add(new Tackle((ushort)BallLastKeyIndex, (uint)tacklerID, (uint)targetID, progression));
		}

        public void AddSack(ulong sackerID, ulong targetID, byte loose)
        {
            Actions.Add(new Sack((ushort)BallLastKeyIndex, (uint)sackerID, (uint)targetID, loose));
        }

        public void AddRush(ulong rusherID, sbyte progression)
        {
            Actions.Add(new Rush((ushort)BallLastKeyIndex, (uint)rusherID, progression));
        }

        public void AddKickOff(ulong kickerID, sbyte progression)
        {
            Actions.Add(new KickOff((ushort)BallLastKeyIndex, (uint)kickerID, progression));
        }
        public void AddInterception(ulong interceptorID, sbyte progressionInYard)
        {
            Actions.Add(new Interception((ushort)BallLastKeyIndex, (uint)interceptorID, progressionInYard));
        }
        public void AddFumbleForced(ulong tacklerID)
        {
            Actions.Add(new FumbleForced((ushort)BallLastKeyIndex, (uint)tacklerID));
        }
        public void AddDeflection(ulong deflectorID)
        {
            Actions.Add(new Deflection((ushort)BallLastKeyIndex, (uint)deflectorID));
        }
        public void AddFumble(ulong playerID)
        {
            Actions.Add(new Fumble((ushort)BallLastKeyIndex, (uint)playerID));
        }
        
        public void AddScoreAction(ulong playerID, ScoreAction.ScoreType type)
		{
			Actions.Add(new ScoreAction((ushort)BallLastKeyIndex, (uint)playerID, type));
		}

		/// <summary>
		/// Fouls carry no player id, only a type and a penalty value.
		/// </summary>
		public void AddFoul(Fault.FoulType type, sbyte penality)
		{
			Actions.Add(new Fault((ushort)BallLastKeyIndex, type, penality));
		}

		public void AddTimeOut(String teamName)
		{
			Actions.Add(new TimeOut(teamName, (ushort)BallLastKeyIndex));
		}

		public void AddTouchback()
		{
			Actions.Add(new TouchBack((ushort)BallLastKeyIndex));
		}

		
		public void AddFieldGoal(ulong kickerID, byte distance)
		{
			Actions.Add(new FieldGoal((ushort)BallLastKeyIndex, (uint)kickerID, distance));
		}

		/// <summary>
		/// Reorders every player's keyframes and the ball's keyframes by Index.
		/// </summary>
		public void Sort()
		{
			foreach (TeamReplay t in TeamsReplay.Values)
			{
				t.Sort();
			}
            this.BallReplay.Sort();
		}

		/// <summary>
		/// Clears the team and ball keyframes only; Actions and State are left for SetDataFrom to
		/// overwrite from the stream.
		/// </summary>
		public void Release()
		{
			foreach (TeamReplay t in TeamsReplay.Values)
			{
				t.Release();
			}
            this.BallReplay.Release();
			TeamsReplay.Clear();
		}

        /// <summary>
        /// Returns null if the attacking team id in State has no entry or a null entry in
        /// TeamsReplay; the other Attack/Defense getters follow the same checks.
        /// </summary>
        public string AttackFormation
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.AttackID))
                {
                    return null;
                }

                if (TeamsReplay[State.AttackID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.AttackID].FormationName;
            }
        }

        /// <summary>
        /// Same lookup as AttackFormation, keyed by State.DefenseID.
        /// </summary>
        public string DefenseFormation
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.DefenseID))
                {
                    return null;
                }

                if (TeamsReplay[State.DefenseID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.DefenseID].FormationName;
            }
        }
       
        /// <summary>
        /// Play name of the attacking side, or null if that team is absent.
        /// </summary>
        public string AttackGame
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.AttackID))
                {
                    return null;
                }

                if (TeamsReplay[State.AttackID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.AttackID].GameName;
            }
        }

        /// <summary>
        /// Play type of the attacking side, or null if that team is absent.
        /// </summary>
        public string AttackGameType
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.AttackID))
                {
                    return null;
                }

                if (TeamsReplay[State.AttackID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.AttackID].GameType;
            }
        }

        public string DefenseGame
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.DefenseID))
                {
                    return null;
                }

                if (TeamsReplay[State.DefenseID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.DefenseID].GameName;
            }
        }

        public string DefenseGameType
        {
            get
            {
                if (TeamsReplay == null)
                {
                    return null;
                }

                if (!TeamsReplay.Keys.Contains(State.DefenseID))
                {
                    return null;
                }

                if (TeamsReplay[State.DefenseID] == null)
                {
                    return null;
                }

                return TeamsReplay[State.DefenseID].GameType;
            }
        }

        /// <summary>
        /// String.Format prints null as empty, so a missing team gives ", ".
        /// </summary>
        public string AttackGameAndFormation
        {
            get
            {
                return string.Format("{0}, {1}", this.AttackFormation, this.AttackGame);
            }
        }

        public string DefenseGameAndFormation
        {
            get
            {
                return string.Format("{0}, {1}", this.DefenseFormation, this.DefenseGame);
            }
        }

        /// <summary>
        /// With type T, formation F, play G on attack and DT, DF, DG on defense this yields "T, F,
        /// G Vs DT, DF, DG".
        /// </summary>
        public string AttackVsDefense
        {
            get
            {
                return string.Format("{0}, {1} Vs {2}, {3}",
                    this.AttackGameType, this.AttackGameAndFormation, this.DefenseGameType, this.DefenseGameAndFormation);
            }
        }


        private String _TimeInSecondsFormated;
        public string TimeInSecondsFormated
        {
            get
            {
                if (_TimeInSecondsFormated == null)
                {
                    // Time left in the quarter: start 1000 s gives 1000 % 900 = 100, then 900 -
                    // 100 = 800 s, printed as "13:20"; a start at an exact multiple of 900 prints
                    // "15:00".
                    TimeSpan t = TimeSpan.FromSeconds(m_quarterDurationInSecond - (StartTimeInSeconds % m_quarterDurationInSecond));

                    _TimeInSecondsFormated = String.Format("{0:00}:{1:00}",
                                                            t.Minutes,
                                                            t.Seconds);
                }
                return _TimeInSecondsFormated;
            }
        }

        public override string ToString()
		{
            // The four parts are joined with no separators.
            return this.TimeInSecondsFormated + State.ToString() + AttackFormation + Actions.ToString();
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            // Start time is stored as float but written as double; SetDataFrom narrows it back.
            _Writer.Write((double)StartTimeInSeconds);
            BallReplay.WriteDataTo(_Writer);
            // Each team is written as its int key followed by its data, preceded by the team
            // count.
            _Writer.Write(TeamsReplay.Count);
            foreach (KeyValuePair<int, TeamReplay> pair in TeamsReplay)
            {
                _Writer.Write(pair.Key);
                pair.Value.WriteDataTo(_Writer);
            }
            _Writer.Write(DurationInSeconds);
            State.WriteDataTo(_Writer);
            Actions.WriteDataTo(_Writer);
            _Writer.Write(SnapFrameIndex);
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            Release();
            StartTimeInSeconds = (float)_Reader.ReadDouble();
            // A fresh BallReplay replaces the old one before its frames are read.
            BallReplay = new BallReplay();
            BallReplay.SetDataFrom(_Reader);
            int nb = _Reader.ReadInt32();
            for (int i = 0; i < nb; i++)
            {
                int key = _Reader.ReadInt32();
                TeamReplay t = new TeamReplay();
                t.SetDataFrom(_Reader);
                TeamsReplay.Add(key, t);
            }
            // Duration is written as a float, so it is read back with ReadSingle.
            DurationInSeconds = _Reader.ReadSingle();
            State.SetDataFrom(_Reader);
            Actions.SetDataFrom(_Reader);
            SnapFrameIndex = _Reader.ReadInt32();
        }

        /// <summary>
        /// Copies by writing this play to memory and reading it into a new instance, so only
        /// serialized fields reach the clone; its caches start empty and are recomputed there.
        /// </summary>
        public GameReplay DeepClone()
        {
            using (var ms = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(ms);
                this.WriteDataTo(writer);
                writer.Flush();
                // Rewinds so the reader starts at the first byte written.
                ms.Position = 0;
                GameReplay clone = new GameReplay();
                clone.SetDataFrom(new BinaryReader(ms));
                return clone;
            }
        }
	}
}
