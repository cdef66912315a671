/*
 * Tackle action made of the base type byte and frame index, followed by tackler id and target id
 * (UInt32 each) and the signed yard progression, 12 bytes in all. Its template names the target
 * first. It fills $Target and $Tackler from GetPlayersId and $Progression from GetStringVariables.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
    /// <summary>
    /// Replay action for Tackle
    /// </summary>
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class Tackle : ReplayAction
    {
        #region Properties

        public UInt32 TacklerID
        {
            get;
            private set;
        }

        public UInt32 TargetID
        {
            get;
            private set;
        }

        /// <summary>
        /// Signed byte, ranging from -128 to 127.
        /// </summary>
        public SByte ProgressionInYard
        {
            get;
            private set;
        }

        #endregion

        #region Ctor

        public Tackle()
            : base(ReplayActionType.Tackle)
        { }

        public Tackle(UInt16 frameIndex)
            : base(ReplayActionType.Tackle, frameIndex)
        { }

        public Tackle(UInt16 frameIndex, UInt32 tacklerID, UInt32 targetID, SByte progressionInYard)
            : this(frameIndex)
        {
            TacklerID = tacklerID;
            TargetID = targetID;
            ProgressionInYard = progressionInYard;
        }
        #endregion

        #region Methods

        public override string ToString()
        {
            // Passes the target before the tackler to match the parameter order of the overload
            // below.
            return ToString(TargetID.ToString(), TacklerID.ToString());
        }

        public string ToString(string targetName, string tacklerName)
        {
            // Example: ToString("9", "4") with progression -3 gives "9 successfully tackled by 4.
            // Progression of -3".
            return targetName + " successfully tackled by " + tacklerName + ". Progression of " + ProgressionInYard;
        }

        public override Dictionary<string, UInt64> GetPlayersId()
        {
            // The keys match the placeholders in GetFormatedStringId. The ids widen from UInt32 to
            // UInt64.
            return new Dictionary<string, UInt64> { { "$Tackler", TacklerID }, { "$Target", TargetID } };
        }

        public override string GetFormatedStringId()
        {
            return "$Target successfully tackled by $Tackler. Progression of $Progression";
        }

        public override Dictionary<string, string> GetStringVariables()
        {
            return new Dictionary<string, string> { { "$Progression", ProgressionInYard.ToString() } };
        }

        /// <summary>
        /// Serialize the Tackle
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public override void WriteDataTo(BinaryWriter _Writer)
        {
            // The write order of tackler, target and progression must match
            // SetDataExceptTypeExceptBase.
            base.WriteDataTo(_Writer);
            _Writer.Write(TacklerID);
            _Writer.Write(TargetID);
            _Writer.Write(ProgressionInYard);
        }

        /// <summary>
        /// Deserialize the Tackle
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public override void SetDataFrom(BinaryReader _Reader)
        {
            // The type byte is read here and the rest by SetDataExceptTypeExceptBase. A reader
            // that already took the type byte can call that method directly.
            Type = ReplayAction.GetTypeFrom(_Reader);
            SetDataExceptTypeExceptBase(_Reader);
        }

        public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
        {
            base.SetDataExceptTypeExceptBase(_Reader);
            TacklerID = _Reader.ReadUInt32();
            TargetID = _Reader.ReadUInt32();
            ProgressionInYard = _Reader.ReadSByte();
        }
        #endregion
    }
}
