/*
 * Narrows stat player rows to one team's match sheet or to one player: each field that is set
 * appends an AND condition after the base filter's condition.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterStatPlayer : SqlFilter
    {
        public ulong? IdStatTeam;
        public ulong? IdPlayer;

        public override string GetFilter()
        {
            string query = base.GetFilter();
            if (IdStatTeam != null)
                query += " AND IdStatTeam = " + IdStatTeam.Value + " ";
            if (IdPlayer != null)
                query += " AND IdPlayer = " + IdPlayer.Value + " ";
            return query;
        }
    }
}
