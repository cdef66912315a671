/*
 * Adds a player's suspension row to a player query through a LEFT JOIN and reads its ID and
 * Duration into a SqlPlayerSuspension. GetTableField gives the qualified column names and GetField
 * the bare ones, in the order BindRecord reads them.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerSuspension : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TablePlayerSuspension";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var query = " LEFT JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return query;
        }

        public string GetTableField ()
        {
            string query = ", TablePlayerSuspension.ID ";
            query += ", TablePlayerSuspension.Duration ";
            
            return query;
        }

        public string GetField ()
        {
            string str = ", ID ";
            str += ", Duration ";

            return str;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var suspension = new SqlPlayerSuspension ();

            // A null ID means no suspension matched. In that case both columns are skipped and
            // nothing is attached.
            if (!dbDataRecord.IsDBNull(i))
            {
                suspension.Id = Convert.ToUInt64(dbDataRecord[i++]);
                // Duration is converted to a byte, so a stored value outside 0 to 255 makes
                // Convert.ToByte throw an OverflowException.
                suspension.Duration = Convert.ToByte(dbDataRecord[i++]);

                sqlPlayer.AddJoin(suspension);
            } else {
                i += 2;
            }

            return sqlPlayer as SqlObject;
        }
    }
}
