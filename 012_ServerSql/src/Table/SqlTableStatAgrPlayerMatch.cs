/*
 * Extends the aggregated player statistics table to the per-match table StatAgrPlayerMatch, which
 * holds the eleven base columns plus a match id, a week, both scores, the opponent's name and a
 * victory flag. Each list method calls the base version first and then appends the six extra
 * columns, so the base columns keep positions 1 to 11 and the new ones take 12 to 17. The base
 * GetTableField calls the overridden GetField, so it returns the extended list as well. BindRecord
 * repeats the base mapping instead of calling it, so any change to the base columns must be
 * mirrored there.
 */
using System.Data.Common;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;

namespace Server.Sql.Table
{
    /// <summary>
    ///     Table of aggregated player statistics per match
    /// </summary>
    public class SqlTableStatAgrPlayerMatch : SqlTableStatAgrPlayer
    {
        public SqlTableStatAgrPlayerMatch() {}

        /// <summary>
        /// Passes the handler to the base constructor, which attaches it.
        /// </summary>
        public SqlTableStatAgrPlayerMatch(SqlHandler sqlHandler) : base(sqlHandler) { }

        /// <summary>
        /// Any caller of GetTableName, including inherited code, now gets the per-match table name.
        /// </summary>
        public override string GetTableName()
        {
            return "StatAgrPlayerMatch";
        }

        public override string GetField()
        {
            var querry = base.GetField();
            querry += ", IdStatMatch";
            querry += ", Week";
            querry += ", ScoreLocal";
            querry += ", ScoreVisitor";
            querry += ", OpponentTeamName";
            querry += ", IsVictory";
            querry += " ";
            return querry;
        }

        /// <summary>
        /// The base casts this same object to SqlStatAgrPlayer, so a SqlStatAgrPlayerMatch must be
        /// convertible to that type. IdStatMatch, Week and both scores are quoted, and IsVictory
        /// becomes 1 for true and 0 for false.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    statAgrPlayerMatch = (SqlStatAgrPlayerMatch) sqlObject;
            string querry             = base.GetValue(statAgrPlayerMatch);
            querry += ", '" + statAgrPlayerMatch.IdStatMatch + "'";
            querry += ", '" + statAgrPlayerMatch.Week + "'";
            querry += ", '" + statAgrPlayerMatch.ScoreLocal + "'";
            querry += ", '" + statAgrPlayerMatch.ScoreVisitor + "'";
            querry += ", '" + EscapeQuote(statAgrPlayerMatch.OpponentTeamName) + "'";
            querry += ", " + System.Convert.ToInt32(statAgrPlayerMatch.IsVictory);
            querry += " ";
            return querry;
        }

        /// <summary>
        /// The base assignments come first. The extra ones follow under the same rule of skipping
        /// nulls, so an object with only ScoreLocal 21 set among them appends ", ScoreLocal  = 21".
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    statAgrPlayerMatch = (SqlStatAgrPlayerMatch) sqlObject;
            string querry             = base.GetFieldValue(statAgrPlayerMatch);
            if (statAgrPlayerMatch.IdStatMatch != null)
            {
                querry += ", IdStatMatch  = " + statAgrPlayerMatch.IdStatMatch;
            }
            if (statAgrPlayerMatch.Week != null)
            {
                querry += ", Week  = " + statAgrPlayerMatch.Week;
            }
            if (statAgrPlayerMatch.ScoreLocal != null)
            {
                querry += ", ScoreLocal  = " + statAgrPlayerMatch.ScoreLocal;
            }
            if (statAgrPlayerMatch.ScoreVisitor != null)
            {
                querry += ", ScoreVisitor  = " + statAgrPlayerMatch.ScoreVisitor;
            }
            if (statAgrPlayerMatch.OpponentTeamName != null)
            {
                querry += ", OpponentTeamName  = '" + EscapeQuote(statAgrPlayerMatch.OpponentTeamName) + "'";
            }
            if (statAgrPlayerMatch.IsVictory != null)
            {
                querry += ", IsVictory  = " + System.Convert.ToInt32(statAgrPlayerMatch.IsVictory);
            }
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Week and both scores are read as bytes and then widened to uint, so stored values must
        /// lie between 0 and 255 or Convert throws OverflowException. IsVictory accepts any value
        /// that Convert.ToBoolean understands, such as a numeric 0 or 1.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlStatAgrPlayerMatch
            {
                    Id                = System.Convert.ToUInt64(dbDataRecord[0]),
                    IdPlayer          = System.Convert.ToUInt64(dbDataRecord[1]),
                    StatGroup         = (SqlStatGroup?) (int) System.Convert.ToByte(dbDataRecord[2]),
                    Rank              = System.Convert.ToUInt32(dbDataRecord[3]),
                    RawStats          = (string) dbDataRecord[4],
                    RankCriteria      = System.Convert.ToSingle(dbDataRecord[5]),
                    RawStatsHeader    = (string) dbDataRecord[6],
                    PlayerProfile     = (string) dbDataRecord[7],
                    Season            = System.Convert.ToUInt32(dbDataRecord[8]),
                    League            = (TypeLeague?) (int) System.Convert.ToByte(dbDataRecord[9]),
                    IdTeam            = System.Convert.ToUInt64(dbDataRecord[10]),
                    TypeMatch         = (TypeMatch?) (int) System.Convert.ToByte((dbDataRecord[11])),
                    IdStatMatch       = System.Convert.ToUInt64(dbDataRecord[12]),
                    Week              = System.Convert.ToUInt32(System.Convert.ToByte(dbDataRecord[13])),
                    ScoreLocal        = System.Convert.ToUInt32(System.Convert.ToByte(dbDataRecord[14])),
                    ScoreVisitor      = System.Convert.ToUInt32(System.Convert.ToByte(dbDataRecord[15])),
                    OpponentTeamName  = (string) dbDataRecord[16],
                    IsVictory         = System.Convert.ToBoolean(dbDataRecord[17])
            };
        }

        /// <summary>
        /// Returns the container for per-match rows instead of the base table's container.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrPlayerMatch();
        }
    }
}
