namespace Server.Sql.Filter
{
    /// <summary>
    /// Filters a player's aggregated stats for one match: those of SqlFilterStatAgrPlayer and the
    /// match.
    /// </summary>
    public class SqlFilterStatAgrPlayerMatch : SqlFilterStatAgrPlayer
    {
        public ulong? IdStatMatch;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            if (IdStatMatch != null)
                filter += " AND IdStatMatch = " + IdStatMatch + " ";
            return filter;
        }
    }
}
