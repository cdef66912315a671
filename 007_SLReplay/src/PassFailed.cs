/*
 * Failed pass action made of the base type byte and frame index, then the player id (UInt32) and
 * the failure reason as one byte, 8 bytes in all. Its template "Pass $Failure by $Player" takes
 * $Player from GetPlayersId and $Failure from GetLocalizedStringId, which supplies the enum name.
 * GetStringVariables returns an empty dictionary rather than null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
    /// <summary>
    /// Replay action for failed pass
    /// </summary>
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class PassFailed : ReplayAction
    {
        #region Enums
        /// <summary>
        /// Raison pour laquelle une passe echoue
        /// </summary>
        public enum FailureType
        {
            /// <summary>
            /// The reason is stored as a byte, so the order of these members fixes their encoded
            /// values 0 to 3. Reordering or inserting members changes how existing data reads.
            /// </summary>
            Failed,
            Intercepted,
            Forced,
            BadlyReceived
        }
        #endregion

        #region Properties

        public UInt32 PlayerID
        {
            get;
            private set;
        }

        public FailureType Failure
        {
            get;
            private set;
        }

        #endregion

        #region Ctor

        public PassFailed()
            : base(ReplayActionType.PassFailed)
        { }

        public PassFailed(UInt16 frameIndex)
            : base(ReplayActionType.PassFailed, frameIndex)
        { }

        /// <summary>
        /// The interceptorID argument fills PlayerID.
        /// </summary>
        public PassFailed(UInt16 frameIndex, UInt32 interceptorID, FailureType type)
            : this(frameIndex)
        {
            PlayerID = interceptorID;
            Failure = type;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return ToString(PlayerID.ToString());
        }

        /// <summary>
        /// Puts the name in front of the template from GetFormatedStringId, placeholders included.
        /// </summary>
        public string ToString(string playerName)
        {
            return playerName + GetFormatedStringId();
        }

        public override Dictionary<string, UInt64> GetPlayersId()
        {
            return new Dictionary<string, UInt64> { { "$Player", PlayerID } };
        }

        public override string GetFormatedStringId()
        {
            return "Pass $Failure by " + "$Player";
        }


        public override Dictionary<string, string> GetStringVariables()
        {
            Dictionary<String, String> locs = new Dictionary<String, String>();
            return locs;
        }

        public override Dictionary<string, string> GetLocalizedStringId()
        {
            // Example: Failure Intercepted gives {"$Failure": "Intercepted"}.
            return new Dictionary<string, string> { { "$Failure", Failure.ToString() } };
        }

        /// <summary>
        /// Serialize the PassFailed
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public override void WriteDataTo(BinaryWriter _Writer)
        {
            // The field order must mirror SetDataExceptTypeExceptBase.
            base.WriteDataTo(_Writer);
            _Writer.Write(PlayerID);
            _Writer.Write((Byte)Failure);
        }

        /// <summary>
        /// Deserialize the PassFailed
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public override void SetDataFrom(BinaryReader _Reader)
        {
            // The type byte is read here, then the rest. A reader that already consumed the type
            // byte can call SetDataExceptTypeExceptBase directly.
            Type = ReplayAction.GetTypeFrom(_Reader);
            SetDataExceptTypeExceptBase(_Reader);
        }

        public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
        {
            base.SetDataExceptTypeExceptBase(_Reader);
            PlayerID = _Reader.ReadUInt32();
            // A byte outside 0..3 casts without error to a FailureType that has no named member.
            Failure = (PassFailed.FailureType)_Reader.ReadByte();
        }
        #endregion
    }
}
