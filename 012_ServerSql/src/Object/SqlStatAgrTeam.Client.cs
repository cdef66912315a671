using System;
using System.Collections.Generic;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// The figures the client's team sheets show: the first four offensive and defensive stats
    /// (points, yards, passing yards, rushing yards) with their ranks, and the season's bowl,
    /// conference, division and play-off wins once the championship has given them.
    /// </summary>
    public partial class SqlStatAgrTeam
    {
        private static readonly string[] LimitedNames = { "Pts", "Yds", "Pass yds", "Rush yds" };

        [NonSerialized]
        private List<PropertieDescriptorWithRank> _offStatLimited;
        [NonSerialized]
        private List<PropertieDescriptorWithRank> _defStatLimited;

        public List<PropertieDescriptorWithRank> OffStatLimited
        {
            get { return _offStatLimited ?? (_offStatLimited = Limited(RawOffStat, RawOffRank)); }
        }

        public List<PropertieDescriptorWithRank> DefStatLimited
        {
            get { return _defStatLimited ?? (_defStatLimited = Limited(RawDefStat, RawDefRank)); }
        }

        public List<string> SeasonWin
        {
            get { return StatHelper.ConvertFromRaw(RawSeasonWin); }
        }

        public bool AreChampionShipInfoAvailable
        {
            get { return SeasonWin != null && SeasonWin.Count >= 4; }
        }

        /// <summary>The rank of the team's points, 0 while unranked.</summary>
        public uint AttPtRank
        {
            get { return OffStatLimited[0].RankAsUint; }
        }

        private static List<PropertieDescriptorWithRank> Limited(string rawStat, string rawRank)
        {
            List<string> stats = StatHelper.ConvertFromRaw(rawStat) ?? new List<string>();
            List<string> ranks = StatHelper.ConvertFromRaw(rawRank) ?? new List<string>();
            List<PropertieDescriptorWithRank> list = new List<PropertieDescriptorWithRank>();
            for (int i = 0; i < LimitedNames.Length; i++)
                list.Add(new PropertieDescriptorWithRank(LimitedNames[i], i < stats.Count ? stats[i] : "0", i < ranks.Count ? ranks[i] : "0"));
            return list;
        }
    }
}
