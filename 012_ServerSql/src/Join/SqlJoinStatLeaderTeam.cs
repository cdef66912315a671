using Server.Sql.Filter;

namespace Server.Sql.Join
{
    /// <summary>
    /// The offensive leader board of one team: the sum of its own actions of the filter's type,
    /// with the same columns as the defensive board, so that its binding is shared.
    /// </summary>
    public class SqlJoinStatLeaderTeam : SqlJoinStatLeaderTeamDef
    {
        public SqlJoinStatLeaderTeam()
        {
        }

        public SqlJoinStatLeaderTeam(SqlHandler sqlHandler) : base(sqlHandler)
        {
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            SqlFilterStatAction statFilter = sqlFilter as SqlFilterStatAction;
            string query = "SELECT Round(Sum(StatAction.Value),0) AS Total, TableTeam.Name, TableTeam.City, TableTeam.ID, StatMatch.Season, StatMatch.TypeLeague, StatTeam.IdTeam ";
            if (statFilter != null)
                query += statFilter.GetTableStatMatchJoinAddionalField();
            query += "FROM StatAction Inner Join StatPlayer ON StatAction.IdStatPlayer = StatPlayer.ID Inner Join StatTeam ON StatPlayer.IdStatTeam = StatTeam.ID ";
            query += "Inner Join StatMatch ON StatMatch.ID = StatTeam.IdStatMatch ";
            if (statFilter != null)
                query += statFilter.GetTableStatMatchJoinCondition();
            query += ", TableTeam WHERE " + sqlFilter.GetFilter() + " GROUP BY TableTeam.ID ORDER BY Total DESC LIMIT 1 ;";
            return query;
        }
    }
}
