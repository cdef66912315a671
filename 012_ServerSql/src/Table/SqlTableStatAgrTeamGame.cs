/*
 * Maps SqlStatAgrTeamGame objects to the StatAgrTeamGame table: a team, a game, a league and a
 * RawStats text. GetValue and GetFieldValue write the numbers unquoted and RawStats inside double
 * quotes, escaped by EscapeSql. BindRecord reads back the ID followed by the four columns. The
 * list-based update members throw NotImplementedException.
 */
using System.Collections.Generic;
using Server.Sql.Object;
using System.Data.Common;

namespace Server.Sql.Table
{
    public class SqlTableStatAgrTeamGame : SqlTable
    {
        public SqlTableStatAgrTeamGame()
        {
        }

        public SqlTableStatAgrTeamGame(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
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

        public override string GetTableName()
        {
            return "StatAgrTeamGame";
        }

        public override string GetField()
        {
            string fields = "  IdTeam ";
            fields += ", IdGame ";
            fields += ", TypeLeague ";
            fields += ", RawStats ";
            fields += " ";

            return fields;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // The as cast gives null for any other type, and the next line then throws
            // NullReferenceException; TypeLeague.Value also throws when the league is null.
            SqlStatAgrTeamGame sqlStatAgrTeamGame = sqlObject as SqlStatAgrTeamGame;
            string values = "  " + sqlStatAgrTeamGame.IdTeam;
            values += ", " + sqlStatAgrTeamGame.IdGame;
            values += ", " + (byte)sqlStatAgrTeamGame.TypeLeague.Value;
            // RawStats is quoted with double quotes, so only double quotes inside it need
            // escaping.
            values += ", \"" + EscapeSql(sqlStatAgrTeamGame.RawStats) + "\"";
            values += " ";
            return values;
        }

        /// <summary>
        /// Each set field adds a piece that starts with a comma; for example, IdGame 4 alone gives
        /// ", IdGame = 4 ".
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatAgrTeamGame sqlStatAgrTeamGame = sqlObject as SqlStatAgrTeamGame;
            string values = "";
            if (sqlStatAgrTeamGame.IdTeam != null)
            {
                values += ", IdTeam = " + sqlStatAgrTeamGame.IdTeam;
            }
            if (sqlStatAgrTeamGame.IdGame != null)
            {
                values += ", IdGame = " + sqlStatAgrTeamGame.IdGame;
            }
            if (sqlStatAgrTeamGame.TypeLeague != null)
            {
                values += ", TypeLeague = " + (byte)sqlStatAgrTeamGame.TypeLeague.Value;
            }
            if (sqlStatAgrTeamGame.RawStats != null)
            {
                values += ", RawStats = \"" + EscapeSql(sqlStatAgrTeamGame.RawStats) + "\"";
            }
            values += " ";
            return values;
        }

        /// <summary>
        /// Column 0 is the ID; IdTeam is read as an unsigned 32-bit number but IdGame as a signed
        /// one, so a negative game ID still reads while a negative team ID throws
        /// OverflowException.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatAgrTeamGame sqlStatAgrTeamGame = new SqlStatAgrTeamGame();
            sqlStatAgrTeamGame.Id = System.Convert.ToUInt64(dbDataRecord[0]);
            sqlStatAgrTeamGame.IdTeam = System.Convert.ToUInt32(dbDataRecord[1]);
            sqlStatAgrTeamGame.IdGame = System.Convert.ToInt32(dbDataRecord[2]);
            sqlStatAgrTeamGame.TypeLeague = ((TypeLeague)System.Convert.ToByte(dbDataRecord[3]));
            sqlStatAgrTeamGame.RawStats = (string)dbDataRecord[4];
            return sqlStatAgrTeamGame;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrTeamGame();
        }

        /// <summary>
        /// Doubles each double quote, so "x" becomes ""x"" and stays inside the surrounding quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        #endregion Ajout special
    }
}
