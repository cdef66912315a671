/*
 * Maps SqlStatLeaderPlayer objects to the StatAgrLeaderPlayer table. GetField lists thirteen
 * columns, and GetValue gives the insert values in that same order. GetFieldValue builds
 * column-equals-value pairs only for the fields that are set. BindRecord reads a row whose column
 * 0 is the ID, followed by those thirteen columns. Names go through EscapeSql before being quoted,
 * while GetUpdateField and GetUpdateValue throw NotImplementedException.
 */
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableStatAgrLeaderPlayer : SqlTable
    {
        public SqlTableStatAgrLeaderPlayer()
        {
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        #region Ajout special

        public SqlTableStatAgrLeaderPlayer(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAgrLeaderPlayer";
        }

        /// <summary>
        /// This column order must stay in step with GetValue, and, shifted by one, with BindRecord,
        /// whose index 0 is the ID.
        /// </summary>
        public override string GetField()
        {
            string fields = "  IdTeam ";
            fields = fields + ", TeamName";
            fields += ", TeamCity";
            fields += ", Season";
            fields += ", League";
            fields += ", Total";
            fields += ", Rank";
            fields += ", TypeLeaderPlayer";
            fields += ", PlayerName";
            fields += ", PlayerSurname";
            fields += ", IdPlayer";
            fields += ", PlayerType";
            fields += ", TypeMatch";
            fields += " ";
            return fields;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Every value, numbers included, is wrapped in single quotes. League, TypeLeaderPlayer,
        /// PlayerType and TypeMatch are read through .Value, which throws InvalidOperationException
        /// when null, so those must be set before inserting.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatLeaderPlayer sqlStatAgrLeaderPlayer = (SqlStatLeaderPlayer)sqlObject;
            string values = string.Empty;
            values += "  '" + sqlStatAgrLeaderPlayer.IdTeam + "'";
            // A null name is escaped to null and concatenates as nothing, giving an empty quoted
            // value.
            values = values + ", '" + EscapeSql(sqlStatAgrLeaderPlayer.TeamName) + "'";
            values = values + ", '" + EscapeSql(sqlStatAgrLeaderPlayer.TeamCity) + "'";
            values += ", '" + sqlStatAgrLeaderPlayer.Season + "'";
            values += ", '" + (int)sqlStatAgrLeaderPlayer.League.Value + "'";
            // The invariant culture writes a dot as decimal mark, so a total of 12.5 goes in as
            // '12.5' on any machine.
            values += ", '" + System.Convert.ToString(sqlStatAgrLeaderPlayer.Total, System.Globalization.CultureInfo.InvariantCulture) + "'";
            values += ", '" + sqlStatAgrLeaderPlayer.Rank + "'";
            values += ", '" + (int)sqlStatAgrLeaderPlayer.TypeLeaderPlayer.Value + "'";
            values = values + ", '" + EscapeSql(sqlStatAgrLeaderPlayer.PlayerName) + "'";
            values = values + ", '" + EscapeSql(sqlStatAgrLeaderPlayer.PlayerSurname) + "'";
            values += ", '" + sqlStatAgrLeaderPlayer.IdPlayer + "'";
            values += ", '" + (int)sqlStatAgrLeaderPlayer.PlayerType.Value + "'";
            values += ", '" + (int)sqlStatAgrLeaderPlayer.TypeMatch.Value + "'";
            values += " ";
            return values;
        }

        /// <summary>
        /// Each set field adds a piece that starts with a comma, so with IdTeam 7 and Rank 2 set
        /// the result is ", IdTeam  = 7, Rank  = '2' ", and with nothing set it is a single space.
        /// IdTeam is the only value left unquoted.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatLeaderPlayer sqlStatAgrLeaderPlayer = (SqlStatLeaderPlayer)sqlObject;
            string values = "";
            if (sqlStatAgrLeaderPlayer.IdTeam != null)
            {
                values += ", IdTeam  = " + sqlStatAgrLeaderPlayer.IdTeam;
            }
            if (sqlStatAgrLeaderPlayer.TeamName != null)
            {
                values = values + ", TeamName  = '" + EscapeSql(sqlStatAgrLeaderPlayer.TeamName) + "'";
            }
            if (sqlStatAgrLeaderPlayer.TeamCity != null)
            {
                values = values + ", TeamCity  = '" + EscapeSql(sqlStatAgrLeaderPlayer.TeamCity) + "'";
            }
            if (sqlStatAgrLeaderPlayer.Season != null)
            {
                values += ", Season  = '" + sqlStatAgrLeaderPlayer.Season + "'";
            }
            if (sqlStatAgrLeaderPlayer.League != null)
            {
                // Here the enum is put into the text by its number, like TypeMatch
                // below and GetValue above.
                values += ", League  = '" + (int)sqlStatAgrLeaderPlayer.League.Value + "'";
            }
            if (sqlStatAgrLeaderPlayer.Total != null)
            {
                values += ", Total  = '" + System.Convert.ToString(sqlStatAgrLeaderPlayer.Total, System.Globalization.CultureInfo.InvariantCulture) + "'";
            }
            if (sqlStatAgrLeaderPlayer.Rank != null)
            {
                values += ", Rank  = '" + sqlStatAgrLeaderPlayer.Rank + "'";
            }
            if (sqlStatAgrLeaderPlayer.TypeLeaderPlayer != null)
            {
                values += ", TypeLeaderPlayer  = '" + (int)sqlStatAgrLeaderPlayer.TypeLeaderPlayer.Value + "'";
            }
            if (sqlStatAgrLeaderPlayer.PlayerName != null)
            {
                values = values + ", PlayerName  = '" + EscapeSql(sqlStatAgrLeaderPlayer.PlayerName) + "'";
            }
            if (sqlStatAgrLeaderPlayer.PlayerSurname != null)
            {
                values = values + ", PlayerSurname  = '" + EscapeSql(sqlStatAgrLeaderPlayer.PlayerSurname) + "'";
            }
            if (sqlStatAgrLeaderPlayer.IdPlayer != null)
            {
                values += ", IdPlayer  = '" + sqlStatAgrLeaderPlayer.IdPlayer + "'";
            }
            if (sqlStatAgrLeaderPlayer.PlayerType != null)
            {
                values += ", PlayerType  = '" + (int)sqlStatAgrLeaderPlayer.PlayerType.Value + "'";
            }
            if (sqlStatAgrLeaderPlayer.TypeMatch != null)
            {
                values += ", TypeMatch  = '" + (int)sqlStatAgrLeaderPlayer.TypeMatch.Value + "'";
            }
            values += " ";
            return values;
        }

        /// <summary>
        /// Reads by position, so the SELECT must give the ID first and then the columns in
        /// GetField's order.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatLeaderPlayer sqlStatAgrLeaderPlayer = new SqlStatLeaderPlayer();
            sqlStatAgrLeaderPlayer.Id = System.Convert.ToUInt64(dbDataRecord[0]);
            sqlStatAgrLeaderPlayer.IdTeam = System.Convert.ToUInt64(dbDataRecord[1]);
            sqlStatAgrLeaderPlayer.TeamName = (string)dbDataRecord[2];
            sqlStatAgrLeaderPlayer.TeamCity = (string)dbDataRecord[3];
            // Season and Rank pass through UInt32 before UInt16, so a value above 65535 throws
            // OverflowException.
            sqlStatAgrLeaderPlayer.Season = System.Convert.ToUInt16(System.Convert.ToUInt32(dbDataRecord[4]));
            sqlStatAgrLeaderPlayer.League = ((TypeLeague)System.Convert.ToByte(dbDataRecord[5]));
            sqlStatAgrLeaderPlayer.Total = System.Convert.ToSingle(dbDataRecord[6]);
            sqlStatAgrLeaderPlayer.Rank = System.Convert.ToUInt16(System.Convert.ToUInt32(dbDataRecord[7]));
            sqlStatAgrLeaderPlayer.TypeLeaderPlayer = ((TypeLeaderPlayer)System.Convert.ToByte(dbDataRecord[8]));
            // Text columns are cast straight to string, so a NULL in the row throws
            // InvalidCastException.
            sqlStatAgrLeaderPlayer.PlayerName = (string)dbDataRecord[9];
            sqlStatAgrLeaderPlayer.PlayerSurname = (string)dbDataRecord[10];
            sqlStatAgrLeaderPlayer.IdPlayer = System.Convert.ToUInt64(dbDataRecord[11]);
            sqlStatAgrLeaderPlayer.PlayerType = ((Player_Type)System.Convert.ToByte(dbDataRecord[12]));
            sqlStatAgrLeaderPlayer.TypeMatch = ((TypeMatch)System.Convert.ToByte(dbDataRecord[13]));
            return sqlStatAgrLeaderPlayer;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatLeaderPlayer();
        }

        /// <summary>
        /// Doubles every single quote so the value stays one literal inside the quotes; for
        /// example, it's becomes it''s.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion Ajout special
    }
}
