/*
 * Lists the class tags carried by a team's games. TableTeamGame is inner-joined to InfoGameClass
 * on the game id, so a game with no class row yields nothing and a game with three classes yields
 * three rows. Every write member throws NotSupportedException, so only selects work.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// Read-only join of TableTeamGame with InfoGameClass: one row per class of each of a team's
    /// games, keyed by the InfoGameClass row.
    /// </summary>
    public class SqlJoinTeamGameClass : SqlTable
    {
        public SqlJoinTeamGameClass() { }
        public SqlJoinTeamGameClass(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotSupportedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotSupportedException(); }
        public override string GetTableName() { return "TableTeamGame"; }
        public override string GetField() { return "  TableTeamGame.IdGame, InfoGameClass.TypeGameClass "; }
        public override string GetTableField() { return GetField(); }
        protected override string GetValue(SqlObject sqlObject) { throw new NotSupportedException(); }
        protected override string GetFieldValue(SqlObject sqlObject) { throw new NotSupportedException(); }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // Putting InfoGameClass.ID first makes each row's Id the class row's own id, unique
            // per row, while IdGame repeats across a game's classes.
            string query = "SELECT InfoGameClass.ID," + GetTableField();
            query += " FROM TableTeamGame INNER JOIN InfoGameClass ON InfoGameClass.IdGame = TableTeamGame.IdGame";
            query += " WHERE " + sqlFilter.GetFilter();
            query += " ORDER BY InfoGameClass.ID ;";
            return query;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTeamGameClass teamGameClass = new SqlTeamGameClass();
            // Columns are read by position to match GetSelectQuery: 0 is the class row id, 1 the
            // game id and 2 the class.
            teamGameClass.Id = Convert.ToUInt64(dbDataRecord[0]);
            teamGameClass.IdGame = Convert.ToUInt64(dbDataRecord[1]);
            // The stored class is converted to a byte and then cast to TypeGameClass.
            teamGameClass.GameClass = (TypeGameClass)Convert.ToByte(dbDataRecord[2]);
            return teamGameClass;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryTeamGameClass(); }
    }
}
