namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters the stat actions of SqlJoinStatPlayerToTeamAndMatch. With LookForOpponent the team
    /// is matched as the opponent, giving the actions made against it. Null fields add nothing.
    /// </summary>
    public class SqlFilterStatPlayerToTeamAndMatch : SqlFilter
    {
        public ulong? IdStatMatch;
        public ulong? IdTeam;
        public ulong? IdPlayer;
        public bool LookForOpponent;
        public uint? Season;
        public TypeMatch? TypeMatch;

        public override string GetFilter()
        {
            string filter = Id != null ? " StatAction.ID = " + Id + " " : base.GetFilter();

            if (IdStatMatch != null)
                filter += " AND StatMatch.ID = " + IdStatMatch + " ";
            if (IdTeam != null)
                filter += " AND StatTeam." + (LookForOpponent ? "IdTeamOpponent" : "IdTeam") + " = " + IdTeam + " ";
            if (IdPlayer != null)
                filter += " AND StatPlayer.IdPlayer = " + IdPlayer + " ";
            if (Season != null)
                filter += " AND StatMatch.Season = " + Season + " ";
            if (TypeMatch != null)
                filter += " AND StatMatch.TypeMatch = " + (int)TypeMatch.Value + " ";

            return filter;
        }

        public override string GetOrderBy()
        {
            return " StatAction.ID ";
        }
    }
}
