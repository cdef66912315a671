/*
 * Joins TableNews onto TablePlayer without adding columns or binding anything. BindRecord returns
 * the player unchanged and i is not moved.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerNews : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TableNews";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            // The LEFT JOIN keeps players with no news, but a player matching several news rows
            // appears once per matching row.
            var query = " LEFT JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return query;
        }

        public string GetField ()
        {
            string str = string.Empty;

            return str;
        }


        public string GetTableField ()
        {
            string str = string.Empty;

            return str;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            // There are no columns to read, so nothing is attached.
            return sqlPlayer as SqlObject;
        }
    }
}
