using System;
using System.Collections.Generic;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's aggregated stats for a season and match type (StatAgrTeam). The per-match stats
    /// and their ranks among the league's teams are kept as raw strings, StatCount values each:
    /// the team's offensive figures then those of its opponents' defence, and the other way
    /// round for the defensive ones. A null member is left out of an update.
    /// </summary>
    [Serializable]
    public partial class SqlStatAgrTeam : SqlObject
    {
        /// <summary>Six offensive team figures and two defensive ones, as StatCalculator gives them.</summary>
        public const int StatCount = 8;

        public ulong? IdTeam { get; set; }
        public TypeMatch? TypeMatch { get; set; }
        public uint? Season { get; set; }
        public TypeLeague? TypeLeague { get; set; }
        public string TeamProfile { get; set; }
        public string Stadium { get; set; }
        public string LastGame { get; set; }
        public string RawOffStat { get; set; }
        public string RawDefStat { get; set; }
        public string RawOffRank { get; set; }
        public string RawDefRank { get; set; }
        public string RawTeamVsOpponent { get; set; }
        public string RawOpponentVsTeam { get; set; }
        public string RawSeasonWin { get; set; }
        public string VictoryDefeatNeutral { get; set; }
        public ushort? Position { get; set; }

        [NonSerialized]
        private List<string> _offRank;
        [NonSerialized]
        private List<string> _defRank;

        /// <summary>The rank of every stat before any ranking: 0, unranked.</summary>
        public static string DefaultRank()
        {
            List<string> ranks = new List<string>();
            for (int i = 0; i < StatCount; i++)
                ranks.Add("0");
            return StatHelper.ConvertToRaw(ranks);
        }

        public static string ConvertToRaw(List<string> stats)
        {
            return StatHelper.ConvertToRaw(stats);
        }

        public float GetOffStat(int index)
        {
            return GetValue(RawOffStat, index);
        }

        public float GetDefStat(int index)
        {
            return GetValue(RawDefStat, index);
        }

        /// <summary>The offensive ranks a new ranking is collected into; empty until then.</summary>
        public List<string> GetOffRank()
        {
            return _offRank ?? (_offRank = new List<string>());
        }

        public List<string> GetDefRank()
        {
            return _defRank ?? (_defRank = new List<string>());
        }

        /// <summary>Empties every member but Id, so that an update writes only what is set after.</summary>
        public void ClearAllExceptId()
        {
            IdTeam = null;
            TypeMatch = null;
            Season = null;
            TypeLeague = null;
            TeamProfile = null;
            Stadium = null;
            LastGame = null;
            RawOffStat = null;
            RawDefStat = null;
            RawOffRank = null;
            RawDefRank = null;
            RawTeamVsOpponent = null;
            RawOpponentVsTeam = null;
            RawSeasonWin = null;
            VictoryDefeatNeutral = null;
            Position = null;
        }

        /// <summary>A stat missing from the raw string counts as 0.</summary>
        private static float GetValue(string raw, int index)
        {
            List<float> values = StatHelper.ConvertFloatFromRaw(raw);
            return values != null && index < values.Count ? values[index] : 0f;
        }
    }
}
