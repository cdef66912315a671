/*
 * Pairs a frame index with one byte value and serializes them as a UInt16 followed by a byte, 3
 * bytes in all. The write and read methods are virtual, so subclasses such as PlayerStateKey can
 * append their own data after these two fields.
 */
using System;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
    /// <summary>
    /// Clé d'animation permettant de modifier un enum sur une frame donnée
    /// </summary>
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class EnumFrame : ICustomBinarySerializable
    {
        #region Properties
        public UInt16 Index
        {
            get;
            set;
        }

        /// <summary>
        /// The setter is private, so the value is fixed by a constructor or by SetDataFrom.
        /// </summary>
        public Byte EnumValue
        {
            get;
            private set;
        }
        #endregion

        #region Ctor
        public EnumFrame()
        {
            Index = 0;
            EnumValue = 0;
        }

        /// <summary>
        /// EnumFrameList.Uncompress fills the gap up to the next entry's Index with copies of this
        /// entry.
        /// </summary>
        public EnumFrame(UInt16 index, Byte enumValue)
        {
            Index = index;
            EnumValue = enumValue;
        }
        #endregion

        #region Methods

        public virtual void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(Index);
            _Writer.Write(EnumValue);
        }

        public virtual void SetDataFrom(BinaryReader _Reader)
        {
            Index = _Reader.ReadUInt16();
            EnumValue = _Reader.ReadByte();
        }

        public override string ToString()
        {
            return string.Format("Index = {0}, EnumValue = {1}", Index, EnumValue);
        }
        #endregion
    }
}
