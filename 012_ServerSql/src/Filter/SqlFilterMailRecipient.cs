/*
 * Narrows mail-recipient rows by mail id and recipient team. Each id that has a value appends an
 * equality clause to the base filter text, and unset ids add nothing.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterMailRecipient : SqlFilter
    {
        public ulong? IdMail;

        public ulong? IdToTeam ;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdMail.HasValue)
            {
                query += " AND IdMail = " + this.IdMail + " ";
            }
            if (IdToTeam.HasValue)
            {
                query += " AND IdToTeam = " + this.IdToTeam + " ";
            }
            return query;
        }
    }
}
