/*
 * Writes and reads StatPlayer rows, each tying a StatTeam row to a player. The StatsJoin query
 * joins the two tables on these ids. Both list-based update builders throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps StatPlayer rows to SqlStatPlayer; follows SqlTableStatTeam.
    /// </summary>
    public class SqlTableStatPlayer : SqlTable
    {
        public SqlTableStatPlayer() { }
        public SqlTableStatPlayer(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "StatPlayer"; }
        public override string GetField() { return "  IdStatTeam, IdPlayer "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatPlayer stat = (SqlStatPlayer)sqlObject;
            // The two ids are written in GetField's order, IdStatTeam then IdPlayer, because they
            // fill those columns by position.
            return "  " + stat.IdStatTeam + ", " + stat.IdPlayer + " ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 0 is the id, followed by IdStatTeam and IdPlayer in GetField's order.
            return new SqlStatPlayer { Id = Convert.ToUInt64(dbDataRecord[0]), IdStatTeam = Convert.ToUInt64(dbDataRecord[1]), IdPlayer = Convert.ToUInt64(dbDataRecord[2]) };
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryStatPlayer(); }
    }
}
