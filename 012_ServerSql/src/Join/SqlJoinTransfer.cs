/*
 * Adds a player's non-offer transfer row to a player query through a LEFT JOIN, reusing
 * SqlTableTransfert's field list and reader. It attaches a SqlTransfert only when the row exists.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinTransfer : SqlTableTransfert, ISqlJoinPlayer
    {
        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var str = " LEFT JOIN " + GetTableName ();
            str += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";
            str += " AND " + GetTableName () + ".IsOffer = 0";

            return str;
        }

        public override string GetTableField ()
        {
            // The ID comes first so that BindRecord can test it for null.
            string query = ", " + GetTableName () + ".ID, ";
            query += base.GetTableField ();

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var currentTransfer = new SqlTransfert ();

            if (!dbDataRecord.IsDBNull(i))
            {
                base.BindRecord(dbDataRecord, currentTransfer, ref i);

                sqlPlayer.AddJoin(currentTransfer);
            } else {
                // Skips the 14 columns GetTableField adds. This count must track that list, or
                // later joins read the wrong columns.
                i += 14;
            }

            return sqlPlayer as SqlObject;
        }
    }
}
