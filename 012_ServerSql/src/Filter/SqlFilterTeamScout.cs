/*
 * Narrows the team scout rows by team, player and scouted value; each non-null field adds an AND
 * condition after the base filter's, so with none set only the base condition applies.
 */
namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableTeamScout by team, player and scout state.
    /// </summary>
    [Serializable]
    public class SqlFilterTeamScout : SqlFilter
    {
        public uint? IdTeam;
        public ulong? IdPlayer;
        public ushort? Scouted;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdTeam != null)
                query += " AND IdTeam = " + IdTeam.Value + " ";
            if (IdPlayer != null)
                query += " AND IdPlayer = " + IdPlayer.Value + " ";
            // Scouted is compared as a number, so a value of 0 still adds a condition, unlike
            // leaving it null.
            if (Scouted != null)
                query += " AND Scouted = " + Scouted.Value + " ";

            return query;
        }
    }
}
