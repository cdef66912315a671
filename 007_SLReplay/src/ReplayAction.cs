/*
 * Base of the replay actions: a type byte and a UInt16 frame index, written in that order.
 * Subclasses append their fields after these and override the template methods. The base versions
 * return null, so callers must handle null for an action of this plain type. Reading is split so
 * the type byte can be consumed apart from the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
    /// <summary>
    /// Action réalisée par des joueurs pendant un Replay
    /// </summary>
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class ReplayAction : ICustomBinarySerializable
    {
        #region Properties

        public ReplayActionType Type
        {
            get;
            protected set;
        }

        public UInt16 FrameIndex
        {
            get;
            protected set;
        }

        #endregion

        #region Ctor

        /// <summary>
        /// FrameIndex stays 0.
        /// </summary>
        public ReplayAction()
        {
            Type = ReplayActionType.Undefined;
        }

        public ReplayAction(ReplayActionType type) 
        {
            Type = type;
        }

        public ReplayAction(ReplayActionType type, UInt16 frameIndex) : this(type) { FrameIndex = frameIndex; }

        #endregion

        #region Methods

        public override string ToString()
        {
            return Type.ToString();
        }

        #region Serializable

        /// <summary>
        /// Serialize the ReplayAction
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public virtual void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write((Byte)Type);
            _Writer.Write(FrameIndex);
        }

        /// <summary>
        /// Deserialize the ReplayAction
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public virtual void SetDataFrom(BinaryReader _Reader)
        {
            // Reads the same 3 bytes that WriteDataTo writes.
            Type = GetTypeFrom(_Reader);
            FrameIndex = _Reader.ReadUInt16();
        }

        /// <summary>
        /// Deserialize the ReplayAction
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public virtual void SetDataExceptTypeExceptBase(BinaryReader _Reader)
        {
            // Reads everything after the type byte. Subclasses call this first and then read their
            // own fields, so the order of those reads must match their WriteDataTo.
            FrameIndex = _Reader.ReadUInt16();
        }

        public static ReplayActionType GetTypeFrom(BinaryReader _Reader)
        {
            // The byte is cast without a check, so an unknown value gives a ReplayActionType with
            // no named member.
            return (ReplayActionType)_Reader.ReadByte();
        }

        public virtual Dictionary<string, UInt64> GetPlayersId()
        {
            return null;
        }

        public virtual String GetFormatedStringId()
        {
            return null;
        }

        public virtual Dictionary<String, String> GetStringVariables()
        {
            return null;
        }

        public virtual Dictionary<String, String> GetLocalizedStringId()
        {
            return null;
        }

        #endregion // Serializable

        #endregion
    }
}
