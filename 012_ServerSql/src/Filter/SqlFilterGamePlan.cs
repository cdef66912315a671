namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of the game plan tables (offensive, defensive, special, criteria) by team.
    /// </summary>
    [Serializable]
    public class SqlFilterGamePlan : SqlFilter
    {
        public ulong? IdTeam;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdTeam != null)
                query += " AND IdTeam = " + IdTeam.Value + " ";

            return query;
        }
    }
}
