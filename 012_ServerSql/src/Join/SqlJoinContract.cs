/*
 * Adds a contract row to a player query through a LEFT JOIN, reusing SqlTableContract's field list
 * and row reader. GetJoin and GetTableField supply the SQL text, and BindRecord reads the same
 * columns back at the shared cursor i, attaching a SqlContract only when the row exists.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinContract : SqlTableContract, ISqlJoinPlayer
    {
        public SqlJoinContract (bool useOffer = true)
        {
            _useOffer = useOffer;
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var str = " LEFT JOIN " + GetTableName ();
            str += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";
            // With useOffer true, which is the default, only contract rows whose IsOffer is 0
            // match.
            if (_useOffer)
            {
                str += " AND " + GetTableName () + ".IsOffer = 0";
            }

            return str;
        }

        public override string GetTableField ()
        {
            string query = ", " + GetTableName () + ".ID, ";
            query += base.GetTableField ();

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var currentContract = new SqlContract ();

            if (!dbDataRecord.IsDBNull(i))
            {
                base.BindRecord(dbDataRecord, currentContract, ref i);

                sqlPlayer.AddJoin(currentContract);
            } else {
                // Skips the 11 columns GetTableField adds so that later joins keep reading from
                // the right index.
                i += 11;
            }

            return sqlPlayer as SqlObject;
        }

        private bool _useOffer = true;
    }
}
