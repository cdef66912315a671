/*
 * Base key frame holding a frame index and an X/Y position, plus the fixed-point encoding its
 * subclasses share. Each coordinate is clamped to ±65 and stored as an Int16 in units of 1/500.
 * The base serializes the index as a UInt16 followed by X and Y, 6 bytes in all. BallKeyFrame
 * appends its own fields after these, while PlayerKeyFrame adds nothing.
 */
using System;
using System.Linq;
using System.Windows;
using CustomBinarySerializer;
using System.IO;

namespace SLReplay
{
    /// <summary>
    /// Clé d'animation d'objet (un dessin sur une frame donnée)
    /// </summary>
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public abstract class ObjectKeyFrame : ICustomBinarySerializable
    {
        /// <summary>
        /// 65 × InvSpacePrecision = 32500, which stays inside the Int16 range of ±32767. Any change
        /// to either value must keep their product within that range.
        /// </summary>
        private static readonly int fieldMaxSize = 65;   // In meters
        private static readonly int InvSpacePrecision = 500;

        #region Fields

        private float _x;
        private float _y;

        /// <summary>
        /// Constructors that take no index leave this at -1.
        /// </summary>
        private int _index = -1;        // default index is -1

        #endregion // Fields

        #region Properties
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// The base has no height: reads return 0 and writes are ignored, so code can use Z on any
        /// key frame. BallKeyFrame overrides it with a stored value.
        /// </summary>
        public virtual float Z
        {
            get { return 0.0f; }
            set { }
        }    

        #endregion // Properties

        #region Constructors
        public ObjectKeyFrame()
        { }

        public ObjectKeyFrame(float x, float y)
        {
            X = x;
            Y = y;
        }

        public ObjectKeyFrame(int index, float x, float y) : this(x, y) { Index = index; }
        #endregion

        #region Methods

        public override string ToString()
        {
            return Index.ToString() + "|" + X.ToString() + "|" + Y.ToString();
        }

        /// <summary>
        /// Serialize the ObjectKeyFrame
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public virtual void WriteDataTo(BinaryWriter _Writer)
        {
            // The index is cut to 16 bits, so it must lie in 0..65535 to read back unchanged.
            _Writer.Write((UInt16)_index);
            WritePositionFloatTo(_x, _Writer);
            WritePositionFloatTo(_y, _Writer);
        }

        /// <summary>
        /// Deserialize the ObjectKeyFrame
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public virtual void SetDataFrom(BinaryReader _Reader)
        {
            _index = _Reader.ReadUInt16();
            _x = ReadPositionFloatFrom(_Reader);
            _y = ReadPositionFloatFrom(_Reader);
        }

        /// <summary>
        /// Writes position to stream.
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="_Writer">The writer</param>
        public static void WritePositionFloatTo(float value, BinaryWriter _Writer)
        {
            // Example: 12.3456 scales to 6172.8, which the cast truncates toward zero to 6172 and
            // which reads back as 12.344. A value of 80 is first clamped to 65 and written as
            // 32500.
            value = Math.Min(value, (float)fieldMaxSize);
            value = Math.Max(value, -(float)fieldMaxSize);
            Int16 finalValue = (Int16)(value * InvSpacePrecision);
            _Writer.Write(finalValue);
        }

        /// <summary>
        /// Writes index to stream.
        /// </summary>
        /// <param name="value">The value</param>
        /// <param name="_Writer">The writer</param>
        public static void WriteIndexUnsignedLongTo(UInt64 value, BinaryWriter _Writer)
        {
            _Writer.Write(value);
        }

        /// <summary>
        /// Reads a position from stream.
        /// </summary>
        /// <param name="_Reader">The reader</param>
        public static float ReadPositionFloatFrom(BinaryReader _Reader)
        {
            // The resolution is 1/500 = 0.002 per unit.
            Int16 intValue = _Reader.ReadInt16();
            return ((float)intValue) / InvSpacePrecision;
        }

        #endregion
    }

    /// <summary>
    /// Player animation key
    /// </summary>
    [System.Serializable]
    [CustomBinarySerializer.SerializableAttribute]
    public class PlayerKeyFrame : ObjectKeyFrame
    {
        public PlayerKeyFrame() { }

        public PlayerKeyFrame(float x, float y)
            : base(x, y)
        { }

        #region Methods
        public override string ToString()
        {
            return base.ToString();
        }

        public override void WriteDataTo(BinaryWriter _Writer)
        {
            base.WriteDataTo(_Writer);
        }

        public override void SetDataFrom(BinaryReader _Reader)
        {
            base.SetDataFrom(_Reader);
        }
        #endregion
    }
}
