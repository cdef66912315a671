/*
 * Groups the replays of one team's players in a play, keyed by player id, along with the team's
 * play type, play name and formation name. A player is created when its first keyframe arrives.
 * Serialization writes the player count, each id with its replay, then the three names. Null names
 * are written as empty strings, so after a round trip they read back as empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class TeamReplay : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		public Dictionary<int, PlayerReplay> PlayersReplay
		{
			get;
			private set;
		}

		public int PlayerCount
		{
			get
			{
				return PlayersReplay.Count;
			}
		}

		public String GameType
		{
			get;
			set;
		}
		public String GameName
		{
			get;
			set;
		}
		public String FormationName
		{
			get;
			set;
		}

		public IEnumerable<int> PlayerIDs
		{
			get
			{
				return PlayersReplay.Keys;
			}
		}

		public TeamReplay()
		{
			PlayersReplay = new Dictionary<int, PlayerReplay>();
		}

		/// <summary>
		/// The first keyframe for an id creates its PlayerReplay; later ones append to it.
		/// </summary>
		public void Add(int playerID, PlayerKeyFrame key, ReplayFrameInfo keyUncompressed)
		{
			if (!PlayersReplay.ContainsKey(playerID))
			{
				PlayersReplay.Add(playerID, new PlayerReplay());
			}
			PlayersReplay[playerID].Add(key, keyUncompressed);
		}

		public void Sort()
		{
			foreach (PlayerReplay p in PlayersReplay.Values)
			{
				p.Sort();
			}
		}

		public void Release()
		{
			// Each player is released before the dictionary is emptied.
			foreach (PlayerReplay p in PlayersReplay.Values)
			{
				p.Release();
			}
			PlayersReplay.Clear();
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(PlayerCount);
            foreach (KeyValuePair<int, PlayerReplay> pair in PlayersReplay)
            {
                _Writer.Write(pair.Key);
                pair.Value.WriteDataTo(_Writer);
            }
            // Writing empty instead of null keeps the three-string layout that SetDataFrom
            // expects.
            if (this.GameType == null)
            {
                _Writer.Write(String.Empty);
            }
            else
            {
                _Writer.Write(this.GameType);
            }
            if (this.GameName == null)
            {
                _Writer.Write(String.Empty);
            }
            else
            {
                _Writer.Write(this.GameName);
            }
            if (this.FormationName == null)
            {
                _Writer.Write(String.Empty);
            }
            else
            {
                _Writer.Write(this.FormationName);
            }
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            // Release first so reading replaces the players rather than adding duplicate keys.
            this.Release();
            int nb = _Reader.ReadInt32();
            for (int i = 0; i < nb; i++)
            {
                int key = _Reader.ReadInt32();
                PlayerReplay p = new PlayerReplay();
                p.SetDataFrom(_Reader);
                this.PlayersReplay.Add(key, p);
            }
            this.GameType = _Reader.ReadString();
            this.GameName = _Reader.ReadString();
            this.FormationName = _Reader.ReadString();
        }

        #region Serialization
        /// <summary>
        /// Unlike SerializedObject.GetFromFile, this logs and then rethrows, so callers see the
        /// failure; the stream is closed in finally either way.
        /// </summary>
        public static TeamReplay GetFromFile(String filename)
        {
            TeamReplay returnValue = null;

            FileStream inStreamCompressed = new FileStream(filename, FileMode.Open);
            try
            {
                var formatter = new CustomBinarySerializer.CustomBinaryFormatter();
                formatter.Register(typeof(TeamReplay));

                returnValue = (TeamReplay)formatter.Deserialize(inStreamCompressed);
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                inStreamCompressed.Close();
            }

            return returnValue;
        }
        #endregion

	}
}
