/*
 * Records one player's keyframes in a play, together with lists of state, direction and look-at
 * values taken from the uncompressed frame info. Each added keyframe gets an Index equal to its
 * position. The same index becomes the frame number in the three lists, whose TryAdd decides
 * whether an entry is stored. Job keeps the value from the most recently added frame.
 * Serialization writes the frames, the job and the three lists in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class PlayerReplay : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		public List<PlayerKeyFrame> KeyFrames
		{
			get;
			set;
		}

		public byte Job
		{
			get;
			private set;
		}
		public EnumFrameList<PlayerStateKey> StateList
		{
			get;
			private set;
		}
		public EnumFrameList<EnumFrame> DirectionList
		{
			get;
			private set;
		}
		public EnumFrameList<EnumFrame> LookAtList
		{
			get;
			private set;
		}

		public PlayerReplay()
		{
			// Preallocates room for 800 keyframes.
			KeyFrames = new List<PlayerKeyFrame>(800);
			Job = 0;
			StateList = new EnumFrameList<PlayerStateKey>();
			DirectionList = new EnumFrameList<EnumFrame>();
			LookAtList = new EnumFrameList<EnumFrame>();
		}

		public void Add(PlayerKeyFrame key, ReplayFrameInfo keyUncompressed)
		{
			int index = KeyFrames.Count;

			key.Index = index;
			KeyFrames.Add(key);

			// Overwritten on every frame, so only the latest job is kept.
			Job = keyUncompressed.Job;
			// The index is narrowed to ushort, so frames beyond 65535 wrap in these lists.
			StateList.TryAdd(new PlayerStateKey((ushort)index, keyUncompressed.State, GetInfo(keyUncompressed)));
			DirectionList.TryAdd(new EnumFrame((ushort)index, keyUncompressed.Direction));
			LookAtList.TryAdd(new EnumFrame((ushort)index, keyUncompressed.LookAt));
		}

		private OptionalStateInfo GetInfo(ReplayFrameInfo keyUncompressed)
		{
			// Only states 9 and 10 carry the opponent id; every other state gets null extra info.
			if (keyUncompressed.State == 9 || keyUncompressed.State == 10)
			{
				return new OptionalStateInfo(keyUncompressed.OpponentID);
			}
			return null;
		}

		public void Init()
		{
		}

		public void Sort()
		{
			// Restores position order using the shared Index comparer.
			KeyFrames.Sort(CompareByIndex);
		}

		public void Release()
		{
			KeyFrames.Clear();
			Job = 0;
			StateList.Clear();
			DirectionList.Clear();
			LookAtList.Clear();
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(KeyFrames.Count);
            foreach (PlayerKeyFrame p in KeyFrames)
            {
                p.WriteDataTo(_Writer);
            }
            _Writer.Write(Job);
            StateList.WriteDataTo(_Writer);
            DirectionList.WriteDataTo(_Writer);
            LookAtList.WriteDataTo(_Writer);
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            // Release empties all lists and resets Job before reading.
            Release();
            int nb = _Reader.ReadInt32();
            for (int i = 0; i < nb; i++)
            {
                PlayerKeyFrame p = new PlayerKeyFrame();
                p.SetDataFrom(_Reader);
                KeyFrames.Add(p);
            }
            Job = _Reader.ReadByte();
            StateList.SetDataFrom(_Reader);
            DirectionList.SetDataFrom(_Reader);
            LookAtList.SetDataFrom(_Reader);
        }
	}
}
