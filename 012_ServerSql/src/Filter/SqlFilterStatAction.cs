namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters StatAction rows, alone or in the leader queries that join them to their player,
    /// team and match. The match criteria go into the StatMatch join condition, the opponent into
    /// the StatTeam one. Null fields add nothing.
    /// </summary>
    public class SqlFilterStatAction : SqlFilter
    {
        public ulong? IdStatPlayer;
        public TypeStat? MainStatType;
        public TypeStat? SecondaryStatType;
        public bool? IsCount;
        public float? StatValueCriteria;
        public ulong? IdTeam;
        public ulong? OpponentTeamID;
        public TypeLeague? League;
        public ushort? Season;
        public TypeMatch? TypeMatch;
        public uint? Week;

        public override string GetFilter()
        {
            string filter = Id != null ? " StatAction.ID = " + Id + " " : base.GetFilter();

            if (IdStatPlayer != null)
                filter += " AND StatAction.IdStatPlayer = " + IdStatPlayer + " ";

            // With a secondary type, actions of either type count.
            if (MainStatType != null && SecondaryStatType != null)
                filter += " AND (StatAction.IdTypeStat = " + (int)MainStatType.Value + " OR StatAction.IdTypeStat = " + (int)SecondaryStatType.Value + ") ";
            else if (MainStatType != null)
                filter += " AND StatAction.IdTypeStat = " + (int)MainStatType.Value + " ";

            // Only actions of that value count, e.g. solo tackles (1) and not assisted ones.
            if (StatValueCriteria != null)
                filter += " AND StatAction.Value = " + StatValueCriteria.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";

            if (IdTeam != null)
                filter += " AND StatTeam.IdTeam = " + IdTeam + " AND TableTeam.ID = StatTeam.IdTeam ";

            // The defensive board ranks the team the actions were made against.
            if (OpponentTeamID != null)
                filter += " AND TableTeam.ID = StatTeam.IdTeamOpponent ";

            return filter;
        }

        /// <summary>The match type column, selected after the others when a type is asked for.</summary>
        public string GetTableStatMatchJoinAddionalField()
        {
            return TypeMatch != null ? ", StatMatch.TypeMatch " : " ";
        }

        public string GetTableStatMatchJoinCondition()
        {
            string condition = " ";
            if (League != null)
                condition += " AND StatMatch.TypeLeague = " + (int)League.Value + " ";
            if (Season != null)
                condition += " AND StatMatch.Season = " + Season + " ";
            if (TypeMatch != null)
                condition += " AND StatMatch.TypeMatch = " + (int)TypeMatch.Value + " ";
            if (Week != null)
                condition += " AND StatMatch.Week = " + Week + " ";
            return condition;
        }

        public string GetStatTeamJoinConditionDefensive()
        {
            return OpponentTeamID != null ? " AND StatTeam.IdTeamOpponent = " + OpponentTeamID + " " : " ";
        }

        public string GetTablePlayerJoinCondition()
        {
            return IdTeam != null ? " AND TablePlayer.IdTeam = " + IdTeam + " " : " ";
        }
    }
}
