/*
 * Joins the team short list onto TablePlayer as a filter. It adds no columns and binds nothing,
 * leaving the cursor i where it was.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerShortList : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TableTeamShortList";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            // This is an inner JOIN, so only players with a TableTeamShortList row are returned. A
            // player listed more than once appears once per row.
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
            return sqlPlayer as SqlObject;
        }
    }
}
