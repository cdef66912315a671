/*
 * Joins the player order table onto TablePlayer as a filter only. It adds no columns and binds
 * nothing, so the cursor i is left unchanged.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerDepthChart : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "InfoPlayerOrder";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            // This is an inner JOIN, so players with no InfoPlayerOrder row drop out of the
            // result.
            var query = " JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return query;
        }

        public string GetField ()
        {
            // Empty field lists leave the column count, and so the cursor, unaffected.
            return string.Empty;
        }

        public string GetTableField ()
        {
            return string.Empty;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            return sqlPlayer as SqlObject;
        }
    }
}
