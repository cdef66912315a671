/*
 * Builds each action row by walking inner joins from StatAction up to its player, team and match,
 * then left joins to its play and quarter. The filter's GetFilter and GetOrderBy fill the WHERE
 * and ORDER BY clauses, and BindRecord reads the columns in GetTableField's order.
 * SqlFilterStatPlayerToTeamAndMatch names StatMatch, StatTeam and StatPlayer, which these joins
 * supply.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// Reads stat actions joined to their player (StatPlayer), team (StatTeam), match (StatMatch)
    /// and, where the action belongs to a play, that play's quarter. Select only.
    /// </summary>
    public class SqlJoinStatPlayerToTeamAndMatch : SqlTable
    {
        public SqlJoinStatPlayerToTeamAndMatch()
        {
        }

        public SqlJoinStatPlayerToTeamAndMatch(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAction";
        }

        public override string GetTableField()
        {
            // BindRecord reads these columns by position after the ID, so a change to their order
            // or count must be made there too.
            return " StatAction.IdTypeStat, StatAction.Value, StatAction.Second, StatAction.IdStatGame, StatPlayer.IdPlayer, StatTeam.IdTeam, StatQuarter.IndexInMatch, StatMatch.Season ";
        }

        protected override string GetSelectQuery(Server.Sql.Filter.SqlFilter sqlFilter)
        {
            string query = " SELECT StatAction.ID," + GetTableField();
            // These inner joins drop any action whose player, team or match row is missing.
            query += " FROM StatAction INNER JOIN StatPlayer ON StatPlayer.ID = StatAction.IdStatPlayer";
            query += " INNER JOIN StatTeam ON StatTeam.ID = StatPlayer.IdStatTeam";
            query += " INNER JOIN StatMatch ON StatMatch.ID = StatTeam.IdStatMatch";
            // These left joins keep actions outside any play, and such actions come back with
            // IndexInMatch as NULL.
            query += " LEFT JOIN StatGame ON StatGame.ID = StatAction.IdStatGame";
            query += " LEFT JOIN StatQuarter ON StatQuarter.ID = StatGame.IdStatQuarter";
            query += " WHERE " + sqlFilter.GetFilter();
            // With SqlFilterStatPlayerToTeamAndMatch this orders by StatAction.ID.
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
            return query;
        }

        /// <summary>
        /// An action outside any play has no quarter: it reads as quarter 0.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlStatPlayerToTeamAndMatch stat = new SqlStatPlayerToTeamAndMatch();
            stat.Id = Convert.ToUInt64(dbDataRecord[i++]);
            stat.StatType = (TypeStat)Convert.ToInt32(dbDataRecord[i++]);
            stat.Value = Convert.ToSingle(dbDataRecord[i++]);
            stat.Second = Convert.ToUInt16(dbDataRecord[i++]);
            stat.IdStatGame = Convert.ToUInt64(dbDataRecord[i++]);
            stat.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            stat.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            // Quarter reads index 7 without moving i, so the pre-increment on the next line reads
            // Season at index 8.
            stat.Quarter = dbDataRecord.IsDBNull(i) ? (byte)0 : Convert.ToByte(dbDataRecord[i]);
            stat.Season = Convert.ToUInt16(dbDataRecord[++i]);
            return stat;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatPlayerToTeamAndMatch();
        }
    }
}
