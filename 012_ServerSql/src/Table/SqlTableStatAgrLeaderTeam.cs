/*
 * Converts SqlStatLeaderTeam objects to and from StatAgrLeaderTeam rows as SQL text. GetValue
 * writes every column in GetField's order for an insert, with 0 or an empty string for unset
 * members. GetFieldValue writes only the members that are set, as Column = value pairs, and always
 * includes IdTeam. BindRecord reads the id from column 0 and then the same columns back in the
 * same order. Text, the invariant formatting of Total and the enum casts keep each value a valid
 * SQL literal.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps SqlStatLeaderTeam objects to StatAgrLeaderTeam, the stored team leader boards.
    /// </summary>
    public class SqlTableStatAgrLeaderTeam : SqlTable
    {
        public SqlTableStatAgrLeaderTeam()
        {
        }

        public SqlTableStatAgrLeaderTeam(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAgrLeaderTeam";
        }

        public override string GetField()
        {
            return "  IdTeam, TeamName, TeamCity, Season, League, Total, Rank, TypeLeaderTeam, TypeMatch ";
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Quotes a value as an SQL string literal by doubling each single quote, and writes null
        /// as an empty string: a'b becomes 'a''b' and null becomes ''.
        /// </summary>
        private static string Text(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatLeaderTeam leader = (SqlStatLeaderTeam)sqlObject;
            // The values follow GetField's order exactly, because they fill those columns by
            // position.
            string values = "  " + leader.IdTeam;
            values += ", " + Text(leader.TeamName);
            values += ", " + Text(leader.TeamCity);
            values += ", " + (leader.Season ?? 0);
            values += ", " + (int)(leader.League ?? 0);
            // InvariantCulture keeps a point as the decimal separator, so 12.5 is written as 12.5.
            // A culture with a decimal comma would write 12,5, which would split into two values.
            values += ", " + (leader.Total ?? 0f).ToString(System.Globalization.CultureInfo.InvariantCulture);
            values += ", " + (leader.Rank ?? 0);
            values += ", " + (int)(leader.TypeLeaderTeam ?? 0);
            values += ", " + (int)(leader.TypeMatch ?? 0) + " ";
            return values;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatLeaderTeam leader = (SqlStatLeaderTeam)sqlObject;
            // Each pair starts with ', ', so the result begins with a comma. IdTeam is written
            // even when no other member is set.
            string values = ", IdTeam = " + leader.IdTeam;
            if (leader.TeamName != null)
                values += ", TeamName = " + Text(leader.TeamName);
            if (leader.TeamCity != null)
                values += ", TeamCity = " + Text(leader.TeamCity);
            if (leader.Season != null)
                values += ", Season = " + leader.Season;
            if (leader.League != null)
                values += ", League = " + (int)leader.League.Value;
            if (leader.Total != null)
                values += ", Total = " + leader.Total.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (leader.Rank != null)
                values += ", Rank = " + leader.Rank;
            if (leader.TypeLeaderTeam != null)
                values += ", TypeLeaderTeam = " + (int)leader.TypeLeaderTeam.Value;
            if (leader.TypeMatch != null)
                values += ", TypeMatch = " + (int)leader.TypeMatch.Value;
            return values + " ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // i walks the record: column 0 is the id, then the columns follow in GetField's order,
            // so a new column needs a read at the same place.
            int i = 0;
            SqlStatLeaderTeam leader = new SqlStatLeaderTeam();
            leader.Id = Convert.ToUInt64(dbDataRecord[i++]);
            leader.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            leader.TeamName = (string)dbDataRecord[i++];
            leader.TeamCity = (string)dbDataRecord[i++];
            leader.Season = Convert.ToUInt16(dbDataRecord[i++]);
            // League, TypeLeaderTeam and TypeMatch are stored as bytes and cast straight to their
            // enums.
            leader.League = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            leader.Total = Convert.ToSingle(dbDataRecord[i++]);
            leader.Rank = Convert.ToUInt16(dbDataRecord[i++]);
            leader.TypeLeaderTeam = (TypeLeaderTeam)Convert.ToByte(dbDataRecord[i++]);
            leader.TypeMatch = (TypeMatch)Convert.ToByte(dbDataRecord[i++]);
            return leader;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatLeaderTeam();
        }
    }
}
