/*
 * Extra data for a player state key: only an opponent player id, serialized as 8 bytes.
 * PlayerStateKey writes and reads it only for its fall and block values.
 */
using System;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class OptionalStateInfo : ICustomBinarySerializable
    {
        /// <summary>
        /// This is 0 when the object is built with the default constructor.
        /// </summary>
        public UInt64 OpponentPlayerId { get; private set; }

        public OptionalStateInfo()
        {
            OpponentPlayerId = 0;
        }

        public OptionalStateInfo(UInt64 opponentId)
        {
            OpponentPlayerId = opponentId;
        }

        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(OpponentPlayerId);
        }

        public void SetDataFrom(BinaryReader _Reader)
        {
            OpponentPlayerId = _Reader.ReadUInt64();
        }

        public override string ToString()
        {
            return string.Format("OpponentPlayerId = {0}", OpponentPlayerId);
        }
    }
}
