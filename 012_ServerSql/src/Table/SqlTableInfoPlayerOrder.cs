/*
 * Maps a team's ordered player slots between SqlInfoPlayerOrder and SQL text.
 * SqlTableInfoPlayerFavorite inherits all of it except the table name and the object it returns,
 * so a change to the columns here changes both tables.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoPlayerOrder rows, a team's depth chart slots, to SqlInfoPlayerOrder. The list-based
    /// update builders throw.
    /// </summary>
    public class SqlTableInfoPlayerOrder : SqlTable
    {
        public SqlTableInfoPlayerOrder() { }
        public SqlTableInfoPlayerOrder(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "InfoPlayerOrder"; }
        public override string GetField() { return "  IdTeam, IdPlayer, IdPlayerType, Number "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlInfoPlayerOrder order = sqlObject as SqlInfoPlayerOrder;
            string s = "  " + order.IdTeam;
            s += ", " + order.IdPlayer;
            s += ", " + order.IdPlayerType;
            s += ", " + order.Number + " ";
            return s;
        }

        /// <summary>
        /// Only properties that have a value add a ", Column = value" piece. For example, IdPlayer
        /// 12 and Number 3 give ", IdPlayer = 12, Number = 3"; with nothing set, the result is
        /// empty.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlInfoPlayerOrder order = sqlObject as SqlInfoPlayerOrder;
            string s = "";
            if (order.IdTeam.HasValue) s += ", IdTeam = " + order.IdTeam;
            if (order.IdPlayer.HasValue) s += ", IdPlayer = " + order.IdPlayer;
            if (order.IdPlayerType.HasValue) s += ", IdPlayerType = " + order.IdPlayerType;
            if (order.Number.HasValue) s += ", Number = " + order.Number;
            return s;
        }

        /// <summary>
        /// Reads the ID from column 0, then IdTeam, IdPlayer, IdPlayerType and Number in GetField
        /// order. SqlTableInfoPlayerFavorite calls this and copies the result, so the order must
        /// hold for both tables.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoPlayerOrder order = new SqlInfoPlayerOrder();
            int i = 0;
            order.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // IdTeam is read as UInt64 here, while the match-modifier and draft tables read it as
            // UInt32.
            order.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            order.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            order.IdPlayerType = Convert.ToUInt32(dbDataRecord[i++]);
            order.Number = Convert.ToInt32(dbDataRecord[i++]);
            return order;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryInfoPlayerOrder(); }
    }
}
