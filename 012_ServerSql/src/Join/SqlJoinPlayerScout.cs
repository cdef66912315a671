/*
 * Adds a player's scouting row to a player query through a LEFT JOIN and reads its five columns
 * into a SqlTeamScout. The column order in GetField and GetTableField matches the offsets
 * BindRecord reads from i.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerScout : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            return "TableTeamScout";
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
            string str = string.Empty;
            str += ", ID";
            str += ", IdTeam";
            str += ", Scouted";
            str += ", Season";
            str += ", Day ";

            return str;
        }

        public string GetTableField ()
        {
            string str = string.Empty;
            str += ", " + GetTableName () + ".ID";
            str += ", " + GetTableName () + ".IdTeam";
            str += ", " + GetTableName () + ".Scouted";
            str += ", " + GetTableName () + ".Season";
            str += ", " + GetTableName () + ".Day ";

            return str;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            // Unlike most optional joins here, the object is always filled and attached. Each null
            // column becomes 0, so a player with no scout row gets a SqlTeamScout of all zeros.
            var scout = new SqlTeamScout ();

            // Columns are read at fixed offsets i to i + 4 without moving i. From i = 8, they are
            // columns 8 through 12.
            scout.Id = (dbDataRecord.IsDBNull(i)? Convert.ToUInt64(0) : Convert.ToUInt64(dbDataRecord[i])) ;
            scout.IdTeam = (dbDataRecord.IsDBNull(i+1)? Convert.ToUInt32(0) : Convert.ToUInt32(dbDataRecord[i+1])) ;
            scout.Scouted = (dbDataRecord.IsDBNull(i+2)? Convert.ToUInt16(0) : Convert.ToUInt16(dbDataRecord[i+2]));
            scout.Season = (dbDataRecord.IsDBNull(i+3)?  Convert.ToUInt16(0) : Convert.ToUInt16(dbDataRecord[i+3]));
            scout.Day = (dbDataRecord.IsDBNull(i+4)? Convert.ToUInt16(0) : Convert.ToUInt16(dbDataRecord[i+4]));

            // Advances past the five columns in one step, which gives 13 in that example.
            i +=5;
            sqlPlayer.AddJoin(scout);
            return sqlPlayer as SqlObject;
        }
    }
}
