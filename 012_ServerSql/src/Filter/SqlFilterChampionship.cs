namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters TableChampionship by world, league and season. Rows come best first: most
    /// victories, then most draws, then best point difference, so that the first row of each
    /// division is its leader.
    /// </summary>
    public class SqlFilterChampionship : SqlFilter
    {
        public ulong? IdWorld;
        public TypeLeague? League;
        public uint? Season;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdWorld != null)
                filter += " AND IdWorld = " + IdWorld + " ";
            if (League != null)
                filter += " AND TypeLeague = " + (int)League.Value + " ";
            if (Season != null)
                filter += " AND Season = " + Season + " ";
            return filter;
        }

        public override string GetOrderBy()
        {
            return " Victory DESC, Neutral DESC, PointWin + PointLost DESC, ID ";
        }
    }
}
