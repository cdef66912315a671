/*
 * Stores the ball's keyframes for one play and numbers each added frame by its position in the
 * list. Sort restores that order with the Index comparer shared through ObjectReplay.
 * Serialization writes the frame count followed by each frame, and reading clears the list first
 * so it replaces the content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class BallReplay : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		public List<BallKeyFrame> KeyFrames
		{
			get;
			set;
		}
        /// <summary>
        /// Returns the Index of the last frame, or 0 when there is none; since Add numbers frames
        /// by position, after n adds this is n-1, so one frame and zero frames both give 0.
        /// </summary>
        public int LastKeyIndex
        {
            get
            {
                if (KeyFrames.Count > 0)
                {
                    return KeyFrames[KeyFrames.Count - 1].Index;
                }
                else
                {
                    return 0;
                }
            }
        }
		
		public BallReplay()
		{
			KeyFrames = new List<BallKeyFrame>();
		}

		public void Add(BallKeyFrame key)
		{
            // Index equals the count before the add: the first frame gets 0, the second 1.
            key.Index = this.KeyFrames.Count;
			KeyFrames.Add(key);
		}

		public void Init()
		{
		}

		public void Sort()
		{
			KeyFrames.Sort(CompareByIndex);
		}

		public void Release()
		{
			KeyFrames.Clear();
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(KeyFrames.Count);
            foreach (BallKeyFrame b in KeyFrames)
            {
                b.WriteDataTo(_Writer);
            }
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            Release();
            int nb = _Reader.ReadInt32();
            for (int i = 0; i < nb; i++)
            {
                BallKeyFrame b = new BallKeyFrame();
                b.SetDataFrom(_Reader);
                KeyFrames.Add(b);
            }
        }

        /// <summary>
        /// Goes through the custom formatter via SerializedObject, the counterpart of ToByteArray,
        /// rather than calling SetDataFrom directly.
        /// </summary>
        public static BallReplay GetFromByteArray(byte[] b)
        {
            return SerializedObject.GetFromByteArray<BallReplay>(b);
        }
	}
}
