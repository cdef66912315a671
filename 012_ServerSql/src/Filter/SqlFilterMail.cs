/*
 * Narrows mail queries to one recipient team, optionally to unread mail only, and sorts results by
 * Date ascending.
 */
using System;
using Server.Sql.Object;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterMail : SqlFilter
    {
        public ulong IdTeam;

        public bool? UnreadOnly = null;

        public SqlFilterMail(ulong _IdTeam)
        {
            this.IdTeam = _IdTeam;
            
        }
        public SqlFilterMail () {}

        public override string GetFilter()
        {
            string query = base.GetFilter();

            // This clause is added on every call, so a filter built with the parameterless
            // constructor matches IdToTeam = 0.
            query += " AND TableMailRecipient.IdToTeam = " + this.IdTeam + " ";

            // Only true adds the Recept = 0 clause; false and null both keep read and unread mail.
            if (UnreadOnly != null)
            {
                if ((bool)UnreadOnly == true)
                {
                    query += " AND TableMailRecipient.Recept = " + 0 + " ";
                }
            }
            return query;
        }

        public override string GetOrderBy()
        {
            return " Date ASC ";
        }
    }
}
