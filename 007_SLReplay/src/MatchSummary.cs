/*
 * Bundles a match's general stats, team stats and per-quarter scoring entries, and moves them to
 * and from a binary stream as one record. WriteDataTo and SetDataFrom must handle the three parts
 * in the same order, because the stream carries no field tags. SetDataFrom clears the existing
 * contents before reading.
 */
using System;
using System.Collections.Generic;
using CustomBinarySerializer;

namespace SLReplay
{
    [CustomBinarySerializer.Serializable]
    public class MatchSummary : SerializedObject, ICustomBinarySerializable
    {
        public GeneralStats GeneralStats { get; set; }

        public TeamStats TeamStats { get; set; }

        public List<QuarterScoringStat> QuarterScoringStat { get; set; }

        public MatchSummary()
            : base()
        {
            // All three members are created here, so Release and the read and write methods can
            // call into them on a freshly built summary.
            this.GeneralStats = new GeneralStats();
            this.TeamStats = new TeamStats();
            this.QuarterScoringStat = new List<QuarterScoringStat>();
        }

        #region ICustomBinarySerializable Members

        public void Release()
        {
            this.GeneralStats.Release();
            this.TeamStats.Release();
            this.QuarterScoringStat.Clear();
        }

        public void WriteDataTo(System.IO.BinaryWriter _Writer)
        {
            this.GeneralStats.WriteDataTo(_Writer);
            this.TeamStats.WriteDataTo(_Writer);
            Utils.WriteListTo(this.QuarterScoringStat, _Writer);
        }

        public void SetDataFrom(System.IO.BinaryReader _Reader)
        {
            Release();

            this.GeneralStats.SetDataFrom(_Reader);
            this.TeamStats.SetDataFrom(_Reader);
            Utils.ReadListFrom(this.QuarterScoringStat, _Reader);
        }

        #endregion
    }
}
