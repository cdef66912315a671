/*
 * One row of a stat category: a player label, its ordered stat values as text, and a float used
 * for comparison. The row can be shown as a one-line summary and written to or read from a binary
 * stream. Init and Release both reset every field to empty or zero. SetDataFrom calls Release
 * before reading, so earlier values are cleared first.
 */
using System.Collections.Generic;
using System.IO;
using CustomBinarySerializer;

namespace SLReplay
{
    public class StatCategoryLine : SerializedObject, ICustomBinarySerializable
    {
        public string PlayerProfile { get; set; }
        public List<string> StatValues { get; set; }
        public float ComparaisonValue { get; set; }

        public string Resume
        {
            get { return string.Format("{0} : {1})", PlayerProfile, FormatContent(StatValues)); }
        }

        public StatCategoryLine()
        {
            PlayerProfile = string.Empty;
            StatValues = new List<string>();
            ComparaisonValue = 0;
        }

        /// <summary>
        /// Replaces the empty defaults with fixed sample content: four values from "100" to "400"
        /// and a comparison value of 1.
        /// </summary>
        public void InitForDesign()
        {
            PlayerProfile = "Sample Player";
            StatValues = new List<string>(new string[] { "100", "200", "300", "400" });
            ComparaisonValue = 1;
        }

        public override string ToString()
        {
            return Resume;
        }

        /// <summary>
        /// Appends a space after every value, so ["100","200"] gives "100 200 " with a trailing
        /// space, and an empty list gives an empty string.
        /// </summary>
        private string FormatContent(List<string> list)
        {
            string sReadyString = string.Empty;
            foreach (string s in list)
            {
                sReadyString = sReadyString + s + " ";
            }
            return sReadyString;
        }

        #region ICustomBinarySerializable Members

        public void Init()
        {
            PlayerProfile = string.Empty;
            StatValues.Clear();
            ComparaisonValue = 0;
        }

        public void Release()
        {
            PlayerProfile = string.Empty;
            StatValues.Clear();
            ComparaisonValue = 0;
        }

        /// <summary>
        /// Writes the label, then the count-prefixed value list, then the float. SetDataFrom must
        /// read them back in exactly this order.
        /// </summary>
        public void WriteDataTo(System.IO.BinaryWriter _Writer)
        {
            _Writer.Write(PlayerProfile);
            Utils.WriteStringList(StatValues, _Writer);
            _Writer.Write(ComparaisonValue);
        }

        public void SetDataFrom(System.IO.BinaryReader _Reader)
        {
            Release();

            PlayerProfile = _Reader.ReadString();
            Utils.ReadStringListFrom(StatValues, _Reader);
            ComparaisonValue = _Reader.ReadSingle();
        }

        #endregion

    }
}
