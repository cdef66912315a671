/*
 * Converts SqlStatAgrPlayerMain objects to and from rows of StatAgrPlayerMain. GetValue writes all
 * eight GetField columns in order. GetFieldValue writes column = value assignments only for fields
 * that are set, so an object with just some fields filled yields a partial assignment list. Text
 * fields pass through Escape, which doubles both single and double quotes because PlayerProfile is
 * wrapped in double quotes and the others in single ones. BindRecord expects the Id first, then
 * the eight columns.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableStatAgrPlayerMain : SqlTable
    {
        #region SqlTableStatAgrPlayerMain Constructors

        public SqlTableStatAgrPlayerMain()
        {
            // EMPTY
        }
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }
        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Passes the handler to the base class, while the parameterless constructor leaves it
        /// unset.
        /// </summary>
        public SqlTableStatAgrPlayerMain(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        #endregion

        #region SqlTableStatAgrPlayerMain Implements SqlTable

        public override string GetTableName()
        {
            return "StatAgrPlayerMain";
        }
        public override string GetField()
        {
            string parameter = "  IdPlayer ";

            parameter += ", PlayerType";
            parameter += ", PlayerProfile";
            parameter += ", RawMainStats";
            parameter += ", RawMainStatsHeader";
            parameter += ", Season";
            parameter += ", League";
            parameter += ", IdTeam";

            parameter += " ";

            return parameter;
        }
        public override string GetTableField()
        {
            return GetField();
        }
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatAgrPlayerMain sql = (SqlStatAgrPlayerMain)sqlObject;
            string values = "  " + sql.IdPlayer;

            // PlayerType and League must have values here, since reading Value of an empty
            // nullable throws InvalidOperationException. The numbers after IdPlayer are written
            // inside single quotes.
            values += ", '" + (int)sql.PlayerType.Value + "'";
            // A profile of say "hi" becomes "say ""hi""" inside the double quotes.
            values += ", \"" + Escape(sql.PlayerProfile) + "\"";
            values += ", '" + Escape(sql.RawMainStats) + "'";
            values += ", '" + Escape(sql.RawMainStatsHeader) + "'";
            values += ", '" + sql.Season + "'";
            values += ", '" + (int)sql.League.Value + "'";
            values += ", '" + sql.IdTeam + "'";

            values += " ";

            return values;
        }
        protected override string GetFieldValue(SqlObject sqlObject)
        {

            SqlStatAgrPlayerMain sql = (SqlStatAgrPlayerMain)sqlObject;
            string param = "";

            // Null fields are skipped, so an object with only Season 5 set produces ", Season  =
            // '5' ".
            if (sql.IdPlayer.HasValue) { param += ", IdPlayer  = " + sql.IdPlayer; }
            if (sql.PlayerType.HasValue) { param += ", PlayerType  = '" + (int)sql.PlayerType.Value + "'"; }
            if (sql.PlayerProfile != null) { param += ", PlayerProfile  = \"" + Escape(sql.PlayerProfile) + "\""; }
            if (sql.RawMainStats != null) { param += ", RawMainStats  = '" + Escape(sql.RawMainStats) + "'"; }
            if (sql.RawMainStatsHeader != null) { param += ", RawMainStatsHeader  = '" + Escape(sql.RawMainStatsHeader) + "'"; }
            if (sql.Season.HasValue) { param += ", Season  = '" + sql.Season + "'"; }
            if (sql.League.HasValue) { param += ", League  = '" + (int)sql.League.Value + "'"; }
            if (sql.IdTeam.HasValue) { param += ", IdTeam  = '" + sql.IdTeam + "'"; }

            param += " ";

            return param;
        }
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Positions 0 to 8 map to Id and then the GetField columns. The string casts require
            // the text columns to be non-NULL.
            return new SqlStatAgrPlayerMain()
            {
                Id = Convert.ToUInt64(dbDataRecord[0]),
                IdPlayer = Convert.ToUInt64(dbDataRecord[1]),
                PlayerType = (Player_Type)Convert.ToByte(dbDataRecord[2]),
                PlayerProfile =(string)dbDataRecord[3],
                RawMainStats =(string)dbDataRecord[4],
                RawMainStatsHeader = (string)dbDataRecord[5],
                Season = Convert.ToUInt32(dbDataRecord[6]),
                League = (TypeLeague)Convert.ToByte(dbDataRecord[7]),
                IdTeam = Convert.ToUInt64(dbDataRecord[8]),
            };
        }
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrPlayerMain();
        }

        /// <summary>
        /// Single quotes are doubled first, then double quotes, so a'b"c becomes a''b""c. Null
        /// stays null.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''").Replace("\"", "\"\"");
        }

        #endregion
    }
}
