/*
 * Narrows stat quarter rows to one match and, if set, to one quarter by its IndexInMatch; each
 * non-null field adds an AND condition after the base filter's.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterStatQuarter : SqlFilter
    {
        public ulong? IdStatMatch;
        public byte? IndexInMatch;

        public override string GetFilter()
        {
            string query = base.GetFilter();
            if (IdStatMatch != null)
                query += " AND IdStatMatch = " + IdStatMatch.Value + " ";
            if (IndexInMatch != null)
                query += " AND IndexInMatch = " + IndexInMatch.Value + " ";
            return query;
        }
    }
}
