/*
 * Adds a player's injury row to a player query through a LEFT JOIN and reads its six columns into
 * a SqlPlayerInjury. GetTableField lists the columns qualified by table name for the joined
 * select, and GetField lists the same names bare. BindRecord reads them in that exact order,
 * starting at the shared cursor i.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    using System.Text;

    public class SqlJoinPlayerInjury : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TablePlayerInjury";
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

        public string GetField ()
        {
            StringBuilder st=   new StringBuilder(128);
            st.Append(", ID ");
            st.Append(", TypeInjury ");
            st.Append(", Duration ");
            st.Append(", IsSerious ");
            st.Append(", TimeOff ");
            st.Append(", Day");

            return st.ToString();
        }

        public string GetTableField ()
        {
            StringBuilder st=   new StringBuilder(128);
            st.Append(", TablePlayerInjury.ID ");
            st.Append(", TablePlayerInjury.TypeInjury ");
            st.Append(", TablePlayerInjury.Duration ");
            st.Append(", TablePlayerInjury.IsSerious ");
            st.Append(", TablePlayerInjury.TimeOff ");
            st.Append(", TablePlayerInjury.Day ");

            return st.ToString();
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var playerInjury = new SqlPlayerInjury ();

            // A null ID means no injury row matched, so all six columns are skipped.
            if (!dbDataRecord.IsDBNull(i))
            {
                // Each read post-increments i. Starting from i = 10, the six columns come from 10
                // through 15 and i ends at 16.
                playerInjury.Id = Convert.ToUInt64(dbDataRecord[i++]) ;
                playerInjury.TypeInjury = (TypeInjury) Convert.ToByte(dbDataRecord[i++]) ;
                playerInjury.Duration = Convert.ToSingle(dbDataRecord[i++]);
                // The flag may come back as a bool or as a small integer. After the increment, i -
                // 1 points at the column just tested, and any integer above 0 counts as true.
                playerInjury.IsSerious = dbDataRecord[i++].GetType() == typeof (bool) ? Convert.ToBoolean(dbDataRecord[i-1]) : (Convert.ToSByte(dbDataRecord[i-1]) > 0);
                playerInjury.TimeOff = dbDataRecord[i++].GetType() == typeof (bool) ? Convert.ToBoolean(dbDataRecord[i - 1]) : (Convert.ToSByte(dbDataRecord[i - 1]) > 0);
                playerInjury.Day = Convert.ToUInt32(dbDataRecord[i++]);

                sqlPlayer.AddJoin(playerInjury);
            } else {
                i += 6;
            }

            return sqlPlayer as SqlObject;
        }
    }
}
