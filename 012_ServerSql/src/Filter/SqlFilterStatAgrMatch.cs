namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of StatAgrMatch, the stored summary of one match.
    /// </summary>
    [Serializable]
    public class SqlFilterStatAgrMatch : SqlFilter
    {
        public ulong? IdStatMatch;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdStatMatch != null)
                query += " AND IdStatMatch = " + IdStatMatch.Value + " ";

            return query;
        }
    }
}
