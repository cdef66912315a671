/*
 * Reads stat actions for rankings. StatAction is inner-joined up through StatPlayer, TablePlayer,
 * StatTeam and StatMatch, the filter supplies the WHERE clause, and BindRecord turns each row into
 * a SqlStatRanking by column position.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// Reads stat actions with their player and team, joined to the match and the player rows
    /// that SqlFilterStatRanking filters on. Select only.
    /// </summary>
    public class SqlJointStatRanking : SqlTable
    {
        public SqlJointStatRanking()
        {
        }

        public SqlJointStatRanking(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAction";
        }

        public override string GetTableField()
        {
            // Value comes before IdTypeStat here, the reverse of SqlJoinStatPlayerToTeamAndMatch,
            // and BindRecord follows this order.
            return " StatAction.Value, StatAction.IdTypeStat, StatAction.Second, StatPlayer.IdPlayer, StatTeam.IdTeam ";
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query = " SELECT StatAction.ID," + GetTableField();
            query += " FROM StatAction INNER JOIN StatPlayer ON StatPlayer.ID = StatAction.IdStatPlayer";
            // TablePlayer adds no column, and as an inner join it also drops actions whose player
            // row is missing.
            query += " INNER JOIN TablePlayer ON TablePlayer.ID = StatPlayer.IdPlayer";
            query += " INNER JOIN StatTeam ON StatTeam.ID = StatPlayer.IdStatTeam";
            query += " INNER JOIN StatMatch ON StatMatch.ID = StatTeam.IdStatMatch";
            // The order is fixed to StatAction.ID; the filter's GetOrderBy is not used.
            query += " WHERE " + sqlFilter.GetFilter() + " ORDER BY StatAction.ID ;";
            return query;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlStatRanking ranking = new SqlStatRanking();
            // Index 0 is StatAction.ID from the SELECT prefix, followed by the five columns of
            // GetTableField at indexes 1 to 5.
            ranking.Id = Convert.ToUInt64(dbDataRecord[i++]);
            ranking.Value = Convert.ToSingle(dbDataRecord[i++]);
            ranking.StatType = (TypeStat)Convert.ToInt32(dbDataRecord[i++]);
            ranking.Second = Convert.ToUInt16(dbDataRecord[i++]);
            ranking.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            ranking.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            return ranking;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatRanking();
        }
    }
}
