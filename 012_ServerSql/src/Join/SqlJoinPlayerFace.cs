/*
 * Adds a player's face row to a player query through a LEFT JOIN, reusing SqlTablePlayerFace's
 * field list and reader. It attaches a SqlPlayerFace only when the row exists.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerFace : SqlTablePlayerFace, ISqlJoinPlayer
    {
        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var str = " LEFT JOIN " + GetTableName ();
            str += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return str;
        }

        public override string GetTableField ()
        {
            // ID is emitted first, so BindRecord's null test on column i tells whether a face row
            // matched.
            string query = ", " + GetTableName () + ".ID, ";
            query += base.GetTableField ();

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var ownFace = new SqlPlayerFace ();

            if (!dbDataRecord.IsDBNull(i))
            {
                base.BindRecord(dbDataRecord, ownFace, ref i);

                sqlPlayer.AddJoin(ownFace);
            } else {
                // Skips the 4 columns GetTableField adds, keeping i aligned.
                i += 4;
            }

            return sqlPlayer as SqlObject;
        }
    }
}
