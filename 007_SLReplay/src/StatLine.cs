/*
 * One labelled statistic line with a main flag, a header and a value. It serializes as a boolean
 * byte followed by two length-prefixed strings and reads them back in the same order. Init and
 * Release both reset it to false and empty strings.
 */
using System;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
    public class StatLine : SerializedObject, ICustomBinarySerializable
    {
        #region Properties
        public Boolean IsMain
        {
            get;
            set;
        }

        public String Header
        {
            get;
            set;
        }

        public String Value
        {
            get;
            set;
        }
        #endregion

        #region Ctor
        public StatLine()
        {
            // Starting from Init gives empty strings rather than null, which the string writes in
            // WriteDataTo need.
            Init();
        }

        /// <summary>
        /// The strings are stored as given. A null here makes BinaryWriter.Write throw
        /// ArgumentNullException in WriteDataTo.
        /// </summary>
        public StatLine(Boolean isMain, string header, string value)
        {
            IsMain = isMain;
            Header = header;
            Value = value;
        }
        #endregion

        #region Methods
        public void Init()
        {
            IsMain = false;
            Header = string.Empty;
            Value = string.Empty;
        }

        public void Release()
        {
            IsMain = false;
            Header = string.Empty;
            Value = string.Empty;
        }
        #endregion

        #region Serializable
        /// <summary>
        /// Serialize the StatLine
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            _Writer.Write(IsMain);
            _Writer.Write(Header);
            _Writer.Write(Value);
        }

        /// <summary>
        /// Deserialize the StatLine
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>
        public void SetDataFrom(BinaryReader _Reader)
        {
            Release();
            IsMain = _Reader.ReadBoolean();
            Header = _Reader.ReadString();
            Value = _Reader.ReadString();
        }
        #endregion
    }
}
