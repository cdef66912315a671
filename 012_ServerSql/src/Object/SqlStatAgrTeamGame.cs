using System;
using System.Collections.Generic;
using System.Globalization;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Object
{
    /// <summary>
    /// A team's aggregated figures for one play of its playbook (StatAgrTeamGame). The figures are
    /// stored together in RawStats, in the order the client reads them: uses in the last match,
    /// uses in all, uses this season, average progression in all and this season, best and worst
    /// progression, touchdowns.
    /// </summary>
    [Serializable]
    public partial class SqlStatAgrTeamGame : SqlObject
    {
        public uint? IdTeam { get; set; }
        public int? IdGame { get; set; }
        public TypeLeague? TypeLeague { get; set; }

        public int NbUseLastMatch { get; set; }
        public int NbUse { get; set; }
        public int NbUseSeason { get; set; }
        public float ProgressionAverage { get; set; }
        public float ProgressionAverageSeason { get; set; }
        public float? ProgressionTop { get; set; }
        public float? ProgressionFlop { get; set; }
        public int NbTouchDown { get; set; }

        /// <summary>
        /// Counts one more use of the play with this progression, in the last match, in all and
        /// this season, and folds it into the averages, the best and the worst.
        /// </summary>
        public float Progression
        {
            set
            {
                ProgressionAverage = (ProgressionAverage * NbUse + value) / (NbUse + 1);
                ProgressionAverageSeason = (ProgressionAverageSeason * NbUseSeason + value) / (NbUseSeason + 1);
                NbUse++;
                NbUseSeason++;
                NbUseLastMatch++;
                if (ProgressionTop == null || value > ProgressionTop)
                    ProgressionTop = value;
                if (ProgressionFlop == null || value < ProgressionFlop)
                    ProgressionFlop = value;
            }
        }

        /// <summary>Starts a new season: its uses and its average go back to zero.</summary>
        public void resetSeason()
        {
            NbUseSeason = 0;
            ProgressionAverageSeason = 0;
        }

        public string RawStats
        {
            get
            {
                return StatHelper.ConvertToRaw(new List<string>
                {
                    NbUseLastMatch.ToString(CultureInfo.InvariantCulture),
                    NbUse.ToString(CultureInfo.InvariantCulture),
                    NbUseSeason.ToString(CultureInfo.InvariantCulture),
                    Format(NbUse > 0 ? ProgressionAverage : (float?)null),
                    Format(NbUseSeason > 0 ? ProgressionAverageSeason : (float?)null),
                    Format(ProgressionTop),
                    Format(ProgressionFlop),
                    NbTouchDown.ToString(CultureInfo.InvariantCulture)
                });
            }
            set
            {
                List<string> stats = StatHelper.ConvertFromRaw(value);
                if (stats == null || stats.Count < 8)
                    return;
                NbUseLastMatch = (int)StatHelper.TryParse(stats[0]);
                NbUse = (int)StatHelper.TryParse(stats[1]);
                NbUseSeason = (int)StatHelper.TryParse(stats[2]);
                ProgressionAverage = StatHelper.TryParse(stats[3]);
                ProgressionAverageSeason = StatHelper.TryParse(stats[4]);
                ProgressionTop = stats[5] == "-" ? (float?)null : StatHelper.TryParse(stats[5]);
                ProgressionFlop = stats[6] == "-" ? (float?)null : StatHelper.TryParse(stats[6]);
                NbTouchDown = (int)StatHelper.TryParse(stats[7]);
            }
        }

        /// <summary>A progression with two decimals at most; none is "-".</summary>
        private static string Format(float? value)
        {
            return value == null ? "-" : Math.Round(value.Value, 2).ToString(CultureInfo.InvariantCulture);
        }
    }
}
