/*
 * Joins TableTransfert onto TablePlayer as a filter with no columns. Only players having a
 * transfer row are returned, whatever its IsOffer value.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerTransfert : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TableTransfert";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            // This is an inner JOIN, giving one result row per matching transfer row.
            var query = " JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return query;
        }

        public string GetField ()
        {
            return string.Empty;
        }

        public string GetTableField ()
        {
            return string.Empty;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            // Nothing is read, so i stays put and the player is returned as is.
            return sqlPlayer as SqlObject;
        }
    }
}
