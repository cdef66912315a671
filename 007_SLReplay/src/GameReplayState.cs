/*
 * Holds the situation at the start of a play: quarter, down, yards to cover, half-field owner and
 * hash mark, plus the attacking and defending team ids. Serialization writes these fields in a
 * fixed order that SetDataFrom reads back. Quarter and Down are narrowed to single bytes, so only
 * values 0–255 survive a round trip.
 */
using System;
using System.IO;

namespace SLReplay
{
	[Serializable]
	[CustomBinarySerializer.SerializableAttribute]
	public class GameReplayState : ObjectReplay, CustomBinarySerializer.ICustomBinarySerializable
	{
		public int Quarter
        {
            get;
            private set;
        }
		public int Down
		{
			get;
			private set;
		}
		public byte YardToCover
		{
			get;
			private set;
		}
		public int AttackID
		{
			get;
			set;
		}
		public int DefenseID
		{
			get;
			set;
		}
		public String HalfFieldOwner
		{
			get;
			private set;
		}

		public byte HashMark
		{
			get;
			private set;
		}

		public GameReplayState()
		{
			// Starts non-null so WriteDataTo can write it even if Set is never called;
			// BinaryWriter.Write throws on a null string.
			HalfFieldOwner = String.Empty;
		}
		public void Set(int currentQuarter, int currentDown, byte yardToCover, String halfFieldOwner, byte hashMark)
		{
			Quarter = currentQuarter;
			Down = currentDown;
			YardToCover = yardToCover;
			HalfFieldOwner = halfFieldOwner;
			HashMark = hashMark;
		}
		public override string ToString()
		{
			// Down 3, 7 yards, owner "X", hash 1 gives "3-7-X-1"; quarter and team ids are not
			// included.
			return Down.ToString() + "-" + YardToCover.ToString() + "-" + HalfFieldOwner + "-" + HashMark.ToString();
		}

        public void WriteDataTo(BinaryWriter _Writer)
        {
            // The byte casts keep only the low 8 bits, read back with ReadByte.
            _Writer.Write((Byte)Quarter);
            _Writer.Write((Byte)Down);
            _Writer.Write(YardToCover);
            _Writer.Write(AttackID);
            _Writer.Write(DefenseID);
            _Writer.Write(HalfFieldOwner);
            _Writer.Write(HashMark);
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            Quarter = _Reader.ReadByte();
            Down = _Reader.ReadByte();
            YardToCover = _Reader.ReadByte();
            AttackID = _Reader.ReadInt32();
            DefenseID = _Reader.ReadInt32();
            HalfFieldOwner = _Reader.ReadString();
            HashMark = _Reader.ReadByte();
        }
	}
}
