/*
 * Ball key frame that extends the player position frame with a height and the id of the player
 * linked to the ball. Both values are appended after the base fields when serialized, giving 6 + 2
 * + 8 = 16 bytes per frame.
 */
using System;
using System.IO;
using System.Windows;

namespace SLReplay
{
    /// <summary>
    /// Clé d'animation de la balle.
    /// </summary>
    [Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class BallKeyFrame : ObjectKeyFrame
    {
        /// <summary>
        /// Replaces the base Z, which always reads 0 and ignores writes, with a stored value. It is
        /// serialized with the same clamped fixed-point encoding as X and Y.
        /// </summary>
        public override float Z
        {
            get;
            set;
        }

        public UInt64 IdPlayer
        {
            get;
            set;
        }

        public BallKeyFrame()
        { }

        /// <summary>
        /// Index is left at its default -1 here.
        /// </summary>
        public BallKeyFrame(float x, float y, float z, UInt64 idPlayer = 0)
            : this(x, y)
        {
            Z = z;
            IdPlayer = idPlayer;
        }

        public BallKeyFrame(float x, float y)
            : base(x, y)
        { }

        #region Methods

        public override string ToString()
        {
            return base.ToString() + "|" + Z.ToString();
        }

        public override void WriteDataTo(BinaryWriter _Writer)
        {
            base.WriteDataTo(_Writer);
            WritePositionFloatTo(Z, _Writer);
            WriteIndexUnsignedLongTo(IdPlayer, _Writer);
        }

        public override void SetDataFrom(BinaryReader _Reader)
        {
            base.SetDataFrom(_Reader);
            Z = ReadPositionFloatFrom(_Reader);
            IdPlayer = _Reader.ReadUInt64();
        }
        #endregion
    }
}
