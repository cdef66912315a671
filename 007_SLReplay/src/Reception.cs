/*
 * Reception action made of the base type byte and frame index, followed by the runner id (UInt32)
 * and the signed yard progression, 8 bytes in all. Its template uses $Runer for the id from
 * GetPlayersId and $Progression for the text from GetStringVariables. Unlike the other actions,
 * its setters are public.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SLReplay
{
    /// <summary>
    /// Replay action for Reception
    /// </summary>
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class Reception : ReplayAction
    {
        #region Properties
        /// <summary>
        /// Signed byte, ranging from -128 to 127.
        /// </summary>
        public SByte ProgressionInYard
        {
            get;
            set;
        }

        public UInt32 RunerID
        {
            get;
            set;
        }
        #endregion

        #region Ctor

        public Reception()
            : base(ReplayActionType.Reception)
        { }

        public Reception(UInt16 frameIndex)
            : base(ReplayActionType.Reception, frameIndex)
        { }

        public Reception(UInt16 frameIndex, UInt32 runerID, SByte progressionInYard)
            : this(frameIndex)
        {
            RunerID = runerID;
            ProgressionInYard = progressionInYard;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return ToString(RunerID.ToString());
        }

        /// <summary>
        /// Example: ToString("14") with progression 8 gives "14 successfully received and run for
        /// 8".
        /// </summary>
        public string ToString(string runnerName)
        {
            return runnerName + " successfully received and run for " + ProgressionInYard;
        }


        public override Dictionary<string, UInt64> GetPlayersId()
        {
            // The key spelling "$Runer" must match the placeholder in GetFormatedStringId.
            return new Dictionary<string, UInt64> { { "$Runer", RunerID } };
        }

        public override string GetFormatedStringId()
        {
            return "$Runer successfully received and run for $Progression";
        }

        public override Dictionary<string, string> GetStringVariables()
        {
            return new Dictionary<string, string> { { "$Progression", ProgressionInYard.ToString() } };
        }


        /// <summary>
        /// Serialize the Reception
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public override void WriteDataTo(BinaryWriter _Writer)
        {
            // The field order must mirror SetDataExceptTypeExceptBase.
            base.WriteDataTo(_Writer);
            _Writer.Write(RunerID);
            _Writer.Write(ProgressionInYard);
        }

        /// <summary>
        /// Deserialize the Reception
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public override void SetDataFrom(BinaryReader _Reader)
        {
            // The type byte is read here, then the rest. A reader that has consumed the type byte
            // can call SetDataExceptTypeExceptBase directly.
            Type = ReplayAction.GetTypeFrom(_Reader);
            SetDataExceptTypeExceptBase(_Reader);
        }

        public override void SetDataExceptTypeExceptBase(BinaryReader _Reader)
        {
            base.SetDataExceptTypeExceptBase(_Reader);
            RunerID = _Reader.ReadUInt32();
            ProgressionInYard = _Reader.ReadSByte();
        }
        #endregion
    }
}
