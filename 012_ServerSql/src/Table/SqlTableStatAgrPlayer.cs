/*
 * Maps rows of StatAgrPlayer: aggregated player statistics keyed by player, stat group, season,
 * league, team and match type, plus text columns for raw stats, their header and a player profile.
 * The write methods quote most values and escape the text columns. BindRecord reads the eleven
 * data columns after the ID by index. SqlTableStatAgrPlayerMatch appends its own columns after
 * these in every list, so the positions of the base columns must not change.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Table
{
    /// <summary>
    ///     Table of aggregated player statistics
    /// </summary>
    public class SqlTableStatAgrPlayer : SqlTable
    {
        public SqlTableStatAgrPlayer() {}

        /// <summary>
        /// Only this constructor attaches a handler; the subclass reaches it through
        /// base(sqlHandler).
        /// </summary>
        public SqlTableStatAgrPlayer(SqlHandler sqlHandler)
        {
                SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAgrPlayer";
        }

        /// <summary>
        /// Ends with a space, so a subclass can append ", Column" directly.
        /// </summary>
        public override string GetField()
        {
            string querry = "" +
                            "  IdPlayer " +
                            ", StatGroup" +
                            ", Rank" +
                            ", RawStats" +
                            ", RankCriteria" +
                            ", RawStatsHeader" +
                            ", PlayerProfile" +
                            ", Season" +
                            ", League" +
                            ", IdTeam" +
                            ", TypeMatch" +
                            " ";
            return querry;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Doubles whichever quote character is given, which covers both quoting styles used below.
        /// With the default, it's becomes it''s; with a double quote, say "hi" becomes say ""hi"".
        /// A null input returns null and concatenates as nothing, giving an empty literal. The
        /// method is protected so the per-match subclass can reuse it.
        /// </summary>
        protected static string EscapeQuote(string value, string quote = "'")
        {
            return value == null ? null : value.Replace(quote, quote + quote);
        }

        /// <summary>
        /// Writes values in GetField order. StatGroup, League and TypeMatch are cast from their
        /// nullable enums to int, so they must be set here. RankCriteria uses the invariant
        /// culture, so 0.75 keeps its dot.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    sqlStatAgrPlayer = (SqlStatAgrPlayer) sqlObject;
            string querry           = "" +
                                      "  " + sqlStatAgrPlayer.IdPlayer;
            querry += ", '" + (int) sqlStatAgrPlayer.StatGroup + "'";
            querry += ", '" + sqlStatAgrPlayer.Rank + "'";
            querry += ", '" + EscapeQuote(sqlStatAgrPlayer.RawStats) + "'";
            querry += ", '" + Convert.ToString(sqlStatAgrPlayer.RankCriteria, CultureInfo.InvariantCulture) + "'";
            querry += ", '" + EscapeQuote(sqlStatAgrPlayer.RawStatsHeader) + "'";
            // PlayerProfile is the only value enclosed in double quotes, so it is escaped with the
            // double quote rather than the apostrophe.
            querry += ", \"" + EscapeQuote(sqlStatAgrPlayer.PlayerProfile, "\"") + "\"";
            querry += ", '" + sqlStatAgrPlayer.Season + "'";
            querry += ", '" + (int) sqlStatAgrPlayer.League + "'";
            querry += ", '" + sqlStatAgrPlayer.IdTeam + "'";
            querry += ", '" + (int) sqlStatAgrPlayer.TypeMatch + "'";
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Each non-null property adds one comma-led assignment in GetField order, so an object
        /// with only some fields set produces assignments for those columns only. TypeMatch is
        /// written unquoted, while the other numeric columns are quoted. The trailing space
        /// separates these assignments from any that the subclass appends.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    sqlStatAgrPlayer = (SqlStatAgrPlayer) sqlObject;
            string querry           = ""
                ;
            if (sqlStatAgrPlayer.IdPlayer != null)
            {
                querry += ", IdPlayer  = " + sqlStatAgrPlayer.IdPlayer;
            }
            if (sqlStatAgrPlayer.StatGroup != null)
            {
                querry += ", StatGroup  = '" + (int) sqlStatAgrPlayer.StatGroup + "'";
            }
            if (sqlStatAgrPlayer.Rank != null)
            {
                querry += ", Rank  = '" + sqlStatAgrPlayer.Rank + "'";
            }
            if (sqlStatAgrPlayer.RawStats != null)
            {
                querry += ", RawStats  = '" + EscapeQuote(sqlStatAgrPlayer.RawStats) + "'";
            }
            if (sqlStatAgrPlayer.RankCriteria != null)
            {
                querry += ", RankCriteria  = '" + Convert.ToString(sqlStatAgrPlayer.RankCriteria, CultureInfo.InvariantCulture) + "'";
            }
            if (sqlStatAgrPlayer.RawStatsHeader != null)
            {
                querry += ", RawStatsHeader  = '" + EscapeQuote(sqlStatAgrPlayer.RawStatsHeader) + "'";
            }
            if (sqlStatAgrPlayer.PlayerProfile != null)
            {
                querry += ", PlayerProfile  = \"" + EscapeQuote(sqlStatAgrPlayer.PlayerProfile, "\"") + "\"";
            }
            if (sqlStatAgrPlayer.Season != null)
            {
                querry += ", Season  = '" + sqlStatAgrPlayer.Season + "'";
            }
            if (sqlStatAgrPlayer.League != null)
            {
                querry += ", League  = '" + (int) sqlStatAgrPlayer.League + "'";
            }
            if (sqlStatAgrPlayer.IdTeam != null)
            {
                querry += ", IdTeam  = '" + sqlStatAgrPlayer.IdTeam + "'";
            }
            if (sqlStatAgrPlayer.TypeMatch != null)
            {
                querry += ", TypeMatch  = " + (int) sqlStatAgrPlayer.TypeMatch;
            }
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Indexes 0 to 11 are the ID followed by GetField's order. Byte columns pass through int
        /// before the nullable enum cast, so a stored League of 2 becomes (TypeLeague?)2. The three
        /// text columns are cast directly, so none of them may be NULL.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlStatAgrPlayer
                   {
                           Id              =                       Convert.ToUInt64(dbDataRecord[0]),
                           IdPlayer        =                       Convert.ToUInt64(dbDataRecord[1]),
                           StatGroup       = (SqlStatGroup?) (int) Convert.ToByte(  dbDataRecord[2]),
                           Rank            =                       Convert.ToUInt32(dbDataRecord[3]),
                           RawStats        =                                        (string) dbDataRecord[4],
                           RankCriteria    =                       Convert.ToSingle(dbDataRecord[5]),
                           RawStatsHeader  =                                        (string) dbDataRecord[6],
                           PlayerProfile   =                                        (string) dbDataRecord[7],
                           Season          =                       Convert.ToUInt32(dbDataRecord[8]),
                           League          = (TypeLeague?) (int) Convert.ToByte(    dbDataRecord[9]),
                           IdTeam          =                       Convert.ToUInt64(dbDataRecord[10]),
                           TypeMatch       = (TypeMatch?) (int) Convert.ToByte(      dbDataRecord[11])
                   };
        }

        /// <summary>
        /// Returns a new container typed for the objects that BindRecord builds; the subclass
        /// overrides it with its own.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrPlayer();
        }
    }
}
