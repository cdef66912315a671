/*
 * Two lists of stat lines, one for the local side and one for the visitor side. They are
 * serialized one after the other through Utils.WriteListTo and read back in the same order. Init
 * leaves the lists untouched, while Release empties both.
 */
using System;
using System.Collections.Generic;
using CustomBinarySerializer;
using System.IO;

namespace SLReplay
{
    public class GeneralStats : SerializedObject, ICustomBinarySerializable
    {
        #region Properties
        public List<StatLine> LocalStats
        {
            get;
            set;
        }

        public List<StatLine> VisitorStats
        {
            get;
            set;
        }
        #endregion

        #region Ctor
        public GeneralStats()
        {
            LocalStats = new List<StatLine>();
            VisitorStats = new List<StatLine>();
        }
        #endregion

        #region Methods

        public void Init()
        { }

        public void Release()
        {
            LocalStats.Clear();
            VisitorStats.Clear();
        }
        #endregion

        #region Serializable
        /// <summary>
        /// Serialize the GeneralStats
        /// </summary>
        /// <param name="_Writer">Writer for stream</param>
        public void WriteDataTo(BinaryWriter _Writer)
        {
            // Local must be written before visitor to match the read order in SetDataFrom.
            Utils.WriteListTo(LocalStats, _Writer);
            Utils.WriteListTo(VisitorStats, _Writer);
        }

        /// <summary>
        /// Deserialize the GeneralStats
        /// </summary>
        /// <param name="_Reader">Reader for stream</param>     
        public void SetDataFrom(BinaryReader _Reader)
        {
            // Empties both lists first, so the data read below starts from empty lists.
            Release();

            Utils.ReadListFrom(LocalStats, _Reader);
            Utils.ReadListFrom(VisitorStats, _Reader);
        }
        #endregion
    }
}
