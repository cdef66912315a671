/*
 * Pass action made of the base type byte and frame index, followed by sender id and receiver id
 * (UInt32 each) and the signed yard progression, 12 bytes in all. Besides plain text, it supplies
 * a template with $Sender, $Receiver and $Progression placeholders. It fills the first two with
 * player ids and the last with the progression text.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
    /// <summary>
    /// Replay Action for Pass
    /// </summary>
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class Pass : ReplayAction
    {
        #region Properties

        public UInt32 SenderID
        {
            get;
            private set;
        }

        public UInt32 ReceiverID
        {
            get;
            private set;
        }

        /// <summary>
        /// Signed byte, so the progression ranges from -128 to 127 and may be negative.
        /// </summary>
        public SByte ProgressionInYard
        {
            get;
            private set;
        }

        #endregion

        #region Ctor

        public Pass()
            : base(ReplayActionType.Pass)
        { }

        public Pass(UInt16 frameIndex)
            : base(ReplayActionType.Pass, frameIndex)
        { }

         public Pass(UInt16 frameIndex, UInt32 senderID, UInt32 receiverID, SByte progressionInYard)
            : this(frameIndex)
        {
            SenderID = senderID;
            ReceiverID = receiverID;
            ProgressionInYard = progressionInYard;
        }        
        #endregion

        #region Methods

        public override string ToString()
        {
            return ToString(SenderID.ToString(), ReceiverID.ToString());
        }

        /// <summary>
        /// Example: ToString("7", "9") with progression 12 gives "7 pass to 9 for a progression of
        /// 12". ToString() uses the raw ids as the names.
        /// </summary>
        public string ToString(string senderName, string receiverName)
        {
            return senderName + " pass to " + receiverName + " for a progression of " + ProgressionInYard;
        }

        #region Serializable

        /// <summary>
        /// Serialize the Pass
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>     
        public override void WriteDataTo(BinaryWriter _Writer)
        {
            // The field order must mirror SetDataExceptTypeExceptBase.
            base.WriteDataTo(_Writer);
            _Writer.Write(SenderID);
            _Writer.Write(ReceiverID);
            _Writer.Write(ProgressionInYard);    
        }

        /// <summary>
        /// Deserialize the Pass
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public override void SetDataFrom(BinaryReader _Reader)
        {
            // The type byte is read here and the rest in SetDataExceptTypeExceptBase, whose base
            // part reads FrameIndex. A reader that has already consumed the type byte can call
            // that method directly.
            Type = ReplayAction.GetTypeFrom(_Reader);
            SetDataExceptTypeExceptBase(_Reader);
        }

        public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
        {
            base.SetDataExceptTypeExceptBase(_Reader);
            SenderID = _Reader.ReadUInt32();
            ReceiverID = _Reader.ReadUInt32();
            ProgressionInYard = _Reader.ReadSByte();          
        }
        #endregion

        /// <summary>
        /// The keys match the placeholders in GetFormatedStringId. The UInt32 ids widen to UInt64.
        /// </summary>
        public override Dictionary<string, UInt64> GetPlayersId()
        {
            return new Dictionary<string, UInt64> { { "$Sender", SenderID }, { "$Receiver", ReceiverID } };
        }

        public override string GetFormatedStringId()
        {
            return "$Sender pass to $Receiver for a progression of $Progression";
        }

        public override Dictionary<string, string> GetStringVariables()
        {
            return new Dictionary<string, string> { { "$Progression", ProgressionInYard.ToString() } };
        }

        #endregion
    }
}
