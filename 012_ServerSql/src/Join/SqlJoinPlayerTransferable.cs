/*
 * Reads whether a player has a row in TableTransfert, through a LEFT JOIN limited to rows with
 * IsOffer = 0. When a row exists, it attaches a SqlTransfert holding only IsOffer.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerTransferable : ISqlJoinPlayer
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
            var query = " LEFT JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";
            query += " AND " + GetTableName () + ".IsOffer = 0";

            return query;
        }

        public string GetField ()
        {
            string query = ", IsOffer ";
            
            return query;
        }

        public string GetTableField ()
        {
            string query = ", TableTransfert.IsOffer ";

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var transfer = new SqlTransfert();

            if (!dbDataRecord.IsDBNull(i))
            {
                // The flag may arrive as an SByte or as another type. Either way, a matched row
                // holds 0 because of the join condition, so IsOffer comes out false. The read also
                // moves i past the column.
                transfer.IsOffer = dbDataRecord[i].GetType() == typeof (SByte) ? Convert.ToSByte(dbDataRecord[i++]) != 0 : Convert.ToBoolean(dbDataRecord[i++]);

                sqlPlayer.AddJoin(transfer);
            } else {
                // No matching row, so the one column is skipped.
                i += 1;
            }

            return sqlPlayer as SqlObject;
        }
    }
}
