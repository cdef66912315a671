/*
 * Reads one row per StatAction with the acting player's id. It joins up through StatPlayer,
 * StatTeam and StatMatch and across to TablePlayer and Player_Type, so a filter can test columns
 * of any of those tables. GetSelectQuery replaces the single-table query, and BindRecord reads its
 * columns in the SELECT's order.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Read-only: the action stats (StatAction) of each player (StatPlayer) in his team's matches
    /// (StatTeam, StatMatch), with his position group (TablePlayer, Player_Type) to filter on.
    /// </summary>
    public class SqlTableStatsJoin : SqlTable
    {
        public SqlTableStatsJoin()
        {
        }

        public SqlTableStatsJoin(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAction";
        }

        public override string GetTableField()
        {
            return " StatPlayer.IdPlayer, StatAction.IdTypeStat, StatAction.Value ";
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // The inner joins drop any action whose player, team, match or TablePlayer row is
            // missing. The LEFT JOIN keeps players that have no Player_Type row. The filter and
            // order-by text go in unchanged, so both must be non-empty SQL.
            return " SELECT StatAction.ID," + GetTableField()
                + " FROM StatAction"
                + " JOIN StatPlayer ON StatPlayer.ID = StatAction.IdStatPlayer"
                + " JOIN StatTeam ON StatTeam.ID = StatPlayer.IdStatTeam"
                + " JOIN StatMatch ON StatMatch.ID = StatTeam.IdStatMatch"
                + " JOIN TablePlayer ON TablePlayer.ID = StatPlayer.IdPlayer"
                + " LEFT JOIN Player_Type ON Player_Type.ID = TablePlayer.IdPlayerType"
                + " WHERE " + sqlFilter.GetFilter()
                + " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatsJoin stat = new SqlStatsJoin();
            // Columns follow the SELECT: 0 is StatAction.ID, 1 is IdPlayer, 2 is IdTypeStat and 3
            // is Value.
            stat.Id = Convert.ToUInt64(dbDataRecord[0]);
            stat.IdPlayer = Convert.ToUInt64(dbDataRecord[1]);
            stat.TypeStat = (TypeStat)Convert.ToInt32(dbDataRecord[2]);
            stat.Value = Convert.ToSingle(dbDataRecord[3]);
            return stat;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatsJoin();
        }
    }
}
