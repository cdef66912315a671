/*
 * Starts from the base filter and appends an unqualified AND clause for the team and for the
 * player when each is set; setting both keeps only rows that match both.
 */
namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableInfoPlayerOrder (depth chart) by team or player.
    /// </summary>
    [Serializable]
    public class SqlFilterInfoPlayerOrder : SqlFilter
    {
        public ulong? IdTeam;
        public ulong? IdPlayer;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdTeam != null)
                query += " AND IdTeam = " + IdTeam.Value + " ";
            if (IdPlayer != null)
                query += " AND IdPlayer = " + IdPlayer.Value + " ";

            return query;
        }
    }
}
