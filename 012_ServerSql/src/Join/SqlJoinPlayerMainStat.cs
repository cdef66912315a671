/*
 * Adds a player's aggregated main stats for one season to a player query through a LEFT JOIN,
 * reading two string columns. Season must be set before GetJoin is called, because its value is
 * written into the ON clause.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerMainStat : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "StatAgrPlayerMain";
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var query = " LEFT JOIN " + GetTableName ();
            query += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";
            // Season is a ushort, so it is written as a bare number. If it is left at 0, the join
            // matches season 0.
            query+= " AND " + GetTableName () + ".Season =" + Season;

            return query;
        }

        public string GetTableField ()
        {
            string query = ", StatAgrPlayerMain.RawMainStats ";
            query += ", StatAgrPlayerMain.RawMainStatsHeader ";

            return query;
        }

        public string GetField ()
        {
            string query = ", RawMainStats ";
            query += ", RawMainStatsHeader ";

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var stat = new SqlStatAgrPlayerMain();

            if (!dbDataRecord.IsDBNull(i))
            {
                // Only the first column is tested for null. The header column is cast straight to
                // string.
                stat.RawMainStats = (string) dbDataRecord[i++];
                stat.RawMainStatsHeader = (string)dbDataRecord[i++];

                sqlPlayer.AddJoin(stat);
            } else {
                i += 2;
            }

            return sqlPlayer as SqlObject;
        }

        public ushort Season;
    }
}
