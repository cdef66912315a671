namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters the stored team leader boards, best first. IdWorld names the world database the
    /// boards are read from; the boards themselves carry no world.
    /// </summary>
    public class SqlFilterStatAgrLeaderTeam : SqlFilter
    {
        public ulong? IdWorld;
        public TypeLeague? League;
        public uint? Season;
        public TypeLeaderTeam? TypeLeaderTeam;
        public TypeMatch? TypeMatch;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (League != null)
                filter += " AND League = " + (int)League.Value + " ";
            if (Season != null)
                filter += " AND Season = " + Season + " ";
            if (TypeLeaderTeam != null)
                filter += " AND TypeLeaderTeam = " + (int)TypeLeaderTeam.Value + " ";
            if (TypeMatch != null)
                filter += " AND TypeMatch = " + (int)TypeMatch.Value + " ";
            return filter;
        }

        public override string GetOrderBy()
        {
            return "  Rank ASC ";
        }
    }
}
