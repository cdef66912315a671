/*
 * Provides a common base with an ascending Index comparer and defines MatchReplay, the container
 * for a whole match. A match holds its plays in capture order, the two teams' ids and names, and
 * timing values. AddGameReplay opens a new play and closes the previous one's duration.
 * GetTotalTeamScore sums team scores over the plays before a given one. Serialization writes the
 * match id, timings, each play, then the team data, and SetDataFrom reads them back in that same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public abstract class ObjectReplay : SerializedObject
	{
		/// <summary>
		/// Ascending by Index; BallReplay and PlayerReplay pass it to List.Sort.
		/// </summary>
		protected static int CompareByIndex(ObjectKeyFrame a, ObjectKeyFrame b)
		{
			if (a.Index > b.Index)
			{
				return 1;
			}
			else if (a.Index < b.Index)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}

	[CustomBinarySerializer.SerializableAttribute]
	public class MatchReplay : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		public int MatchID
		{
			get;
			private set;
		}

		public double DurationInSeconds
		{
			get;
            set;
		}
        public String DurationInSecondsFormated
        {
            get
            {
                // Hours come from TotalHours so they are not capped at 23, e.g. 3725 s gives
                // "01:02:05".
                TimeSpan t = TimeSpan.FromSeconds(DurationInSeconds);

                return String.Format("{0:00}:{1:00}:{2:00}",
                                        (int)t.TotalHours,
                                        t.Minutes,
                                        t.Seconds);
            }
        }

        public double StepInSeconds
        {
            get;
            set;
        }

		public List<GameReplay> GamesReplay
		{
			get;
			private set;
		}

        /// <summary>
        /// Total ball keyframes across all plays.
        /// </summary>
        public int TotalFrameCount
        {
            get
            {
                int c = 0;
                foreach (GameReplay game_replay in GamesReplay)
                {
                    c += game_replay.FrameCount;
                }
                return c;
            }
        }

        public double TestDurationInSeconds
        {
            get
            {
                // Frame count times the sampling step, e.g. 1200 frames at 0.05 s give 60 s.
                return TotalFrameCount * StepInSeconds;
            }
        }

		public ulong TeamID0
		{
			get;
			set;
		}
		public ulong TeamID1
		{
			get;
			set;
		}
		public String TeamName0
		{
			get;
			set;
		}
		public String TeamName1
		{
			get;
			set;
		}

		/// <summary>
		/// Null when no play has been recorded yet.
		/// </summary>
		public GameReplay LastReplay
		{
			get
			{
				if (GamesReplay.Count == 0)
				{
					return null;
				}
				return GamesReplay[GamesReplay.Count - 1];
			}
		}

		public MatchReplay()
		{
			// -1 marks a match built without an id; SetDataFrom overwrites it.
			MatchID = -1;
			GamesReplay = new List<GameReplay>();
            // Names start empty because BinaryWriter cannot write null strings in WriteDataTo.
            TeamName0 = String.Empty;
            TeamName1 = String.Empty;
		}

		public MatchReplay(int matchID, ulong teamID0, ulong teamID1)
			:
			this()
		{
			MatchID = matchID;
			TeamID1 = teamID1;
			TeamID0 = teamID0;
		}

		/// <summary>
		/// Sums plays strictly before gameReplayIndex, e.g. index 3 adds plays 0, 1 and 2, and
		/// index 0 gives 0. A play whose TeamsReplay lacks teamIndex throws.
		/// </summary>
		public ushort GetTotalTeamScore(int gameReplayIndex, int teamIndex)
		{
			ushort total = 0;
			for (int i = 0; i < gameReplayIndex; i++)
			{
				total += GamesReplay[i].GetTeamScore(teamIndex);
			}
			return total;
		}

		/// <summary>
		/// Closes the previous play by setting its DurationInSeconds to the time from its start to
		/// the new start time.
		/// </summary>
		public void AddGameReplay(float startTimeInSeconds, int currentQuarter, int currentDown, byte yardToCover, String halfFieldOwner, byte hashMark)
		{
			// Example: previous start 100 s and new start 130 s give the previous play a duration
			// of 30 s; the final play keeps 0 until another play follows it.
			if (LastReplay != null)
			{
				LastReplay.DurationInSeconds = startTimeInSeconds - LastReplay.StartTimeInSeconds;
			}
			GamesReplay.Add(new GameReplay(startTimeInSeconds, currentQuarter, currentDown, yardToCover, halfFieldOwner, hashMark));
		}

		public void Sort()
		{
            foreach (GameReplay g in GamesReplay)
            {
                g.Sort();
            }
		}

		public void Release()
		{
			foreach (GameReplay g in GamesReplay)
			{
				g.Release();
			}
			GamesReplay.Clear();
		}

        /// <summary>
        /// Field order here must match SetDataFrom exactly.
        /// </summary>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(MatchID);
            _Writer.Write(DurationInSeconds);
            _Writer.Write(StepInSeconds);
            _Writer.Write(GamesReplay.Count);
            foreach (GameReplay g in GamesReplay)
            {
                g.WriteDataTo(_Writer);
            }
            _Writer.Write(TeamID0);
            _Writer.Write(TeamID1);
            _Writer.Write(TeamName0);
            _Writer.Write(TeamName1);
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            // Releasing first makes reading replace the play list rather than append to it.
            Release();
            MatchID = _Reader.ReadInt32();
            DurationInSeconds = _Reader.ReadDouble();
            StepInSeconds = _Reader.ReadDouble();
            int count = _Reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                GameReplay g = new GameReplay();
                g.SetDataFrom(_Reader);
                GamesReplay.Add(g);
            }
            TeamID0 = _Reader.ReadUInt64();
            TeamID1 = _Reader.ReadUInt64();
            TeamName0 = _Reader.ReadString();
            TeamName1 = _Reader.ReadString();
        }
	}
}
