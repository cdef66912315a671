/*
 * Player state frame that carries an OptionalStateInfo for the fall and block values. That info is
 * written right after the base index and value, giving 3 bytes, or 11 with the extra data. Whether
 * the extra data is present is decided from EnumValue alone, so no flag is stored.
 */
using System;
using System.IO;

namespace SLReplay
{
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class PlayerStateKey : EnumFrame
    {
        public const Byte FallValue = 10;
        public const Byte BlockValue = 9;

        #region Properties
        public OptionalStateInfo OptionalInfo { get; private set; }

        public bool IsOptionalInfoAvailble
        {
            get { return EnumValue == FallValue || EnumValue == BlockValue; }
        }
        #endregion

        #region Ctor

        public PlayerStateKey()
        {
            OptionalInfo = null;
        }

        public PlayerStateKey(UInt16 index, Byte enumValue, OptionalStateInfo info)
            : base(index, enumValue)
        {
            OptionalInfo = info;
        }

        #endregion

        #region Methods
        public override void WriteDataTo(BinaryWriter _Writer)
        {
            base.WriteDataTo(_Writer);
            // When EnumValue is 9 or 10, OptionalInfo must be non-null, or this throws
            // NullReferenceException.
            if (IsOptionalInfoAvailble)
                OptionalInfo.WriteDataTo(_Writer);
        }

        public override void SetDataFrom(BinaryReader _Reader)
        {
            // The base read must come first, because the check below uses the EnumValue it has
            // just read.
            base.SetDataFrom(_Reader);

            if (IsOptionalInfoAvailble)
            {
                OptionalInfo = new OptionalStateInfo();
                OptionalInfo.SetDataFrom(_Reader);
            }
        }

       public override string ToString()
        {
            return base.ToString() + string.Format(", OptionalInfo = {0}, " , OptionalInfo == null ? "null" : OptionalInfo.ToString());
        }

        #endregion
    }
}
