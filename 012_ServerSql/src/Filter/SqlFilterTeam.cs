namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters TableTeam rows by world, league and owner. Null fields add nothing.
    /// </summary>
    public class SqlFilterTeam : SqlFilter
    {
        public ulong? IdWorld;
        public TypeLeague? League;
        public ulong? IdOwner;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdWorld != null)
                filter += " AND IdWorld = " + IdWorld + " ";
            if (League != null)
                filter += " AND TypeLeague = " + (int)League.Value + " ";
            if (IdOwner != null)
                filter += " AND IdOwner = " + IdOwner + " ";
            return filter;
        }
    }
}
