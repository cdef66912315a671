/*
 * Narrows stat team rows by match, team and opponent; each non-null field appends an AND condition
 * after the base filter's condition.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterStatTeam : SqlFilter
    {
        public ulong? IdStatMatch;
        public ulong? IdTeam;
        public ulong? IdTeamOpponent;

        public override string GetFilter()
        {
            string query = base.GetFilter();
            if (IdStatMatch != null)
                query += " AND IdStatMatch = " + IdStatMatch.Value + " ";
            if (IdTeam != null)
                query += " AND IdTeam = " + IdTeam.Value + " ";
            // Set alone, IdTeamOpponent selects the team sheets of every match played against that
            // team.
            if (IdTeamOpponent != null)
                query += " AND IdTeamOpponent = " + IdTeamOpponent.Value + " ";
            return query;
        }
    }
}
