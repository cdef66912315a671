/*
 * Converts SqlStatAgrTeam objects to and from StatAgrTeam rows as SQL text. TextFields names the
 * eleven text columns and TextValues returns the matching members in the same order. This lets
 * GetField, GetValue, GetFieldValue and BindRecord loop over the texts instead of naming each one.
 * GetValue fills every column for an insert, GetFieldValue writes only the members that are set,
 * and BindRecord reads a row back in GetField's order.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps SqlStatAgrTeam objects to StatAgrTeam. An update writes only the members that are set.
    /// </summary>
    public class SqlTableStatAgrTeam : SqlTable
    {
        /// <summary>
        /// This order must match TextValues and the texts indexes in BindRecord. Entry i is the
        /// column for entry i of TextValues, and GetFieldValue pairs them by that index.
        /// </summary>
        private static readonly string[] TextFields =
        {
            "TeamProfile", "Stadium", "LastGame", "RawOffStat", "RawDefStat", "RawOffRank", "RawDefRank",
            "RawTeamVsOpponent", "RawOpponentVsTeam", "RawSeasonWin", "VictoryDefeatNeutral"
        };

        public SqlTableStatAgrTeam()
        {
        }

        public SqlTableStatAgrTeam(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAgrTeam";
        }

        public override string GetField()
        {
            return "  IdTeam, TypeMatch, Season, TypeLeague, " + string.Join(", ", TextFields) + ", Position ";
        }

        public override string GetTableField()
        {
            return GetField();
        }

        private static string Text(string value)
        {
            // Unlike the leader-board table, a null text becomes SQL NULL rather than ''. Other
            // values are quoted with each single quote doubled, so a'b becomes 'a''b'.
            return value == null ? "NULL" : "'" + value.Replace("'", "''") + "'";
        }

        private static string[] TextValues(SqlStatAgrTeam team)
        {
            return new[]
            {
                team.TeamProfile, team.Stadium, team.LastGame, team.RawOffStat, team.RawDefStat, team.RawOffRank, team.RawDefRank,
                team.RawTeamVsOpponent, team.RawOpponentVsTeam, team.RawSeasonWin, team.VictoryDefeatNeutral
            };
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatAgrTeam team = (SqlStatAgrTeam)sqlObject;
            // Unset numeric and enum members are written as 0, while unset texts become NULL
            // through Text.
            string values = "  " + (team.IdTeam ?? 0);
            values += ", " + (int)(team.TypeMatch ?? 0);
            values += ", " + (team.Season ?? 0);
            values += ", " + (int)(team.TypeLeague ?? 0);
            foreach (string text in TextValues(team))
                values += ", " + Text(text);
            values += ", " + (team.Position ?? 0) + " ";
            return values;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatAgrTeam team = (SqlStatAgrTeam)sqlObject;
            // Every pair starts with ', ', so a non-empty result begins with a comma. When no
            // member is set, the result is a single space.
            string values = string.Empty;
            if (team.IdTeam != null)
                values += ", IdTeam = " + team.IdTeam;
            if (team.TypeMatch != null)
                values += ", TypeMatch = " + (int)team.TypeMatch.Value;
            if (team.Season != null)
                values += ", Season = " + team.Season;
            if (team.TypeLeague != null)
                values += ", TypeLeague = " + (int)team.TypeLeague.Value;
            string[] texts = TextValues(team);
            for (int i = 0; i < texts.Length; i++)
            {
                // A null text is left out of the update, so that column keeps its stored value. An
                // empty string is still written, as ''.
                if (texts[i] != null)
                    values += ", " + TextFields[i] + " = " + Text(texts[i]);
            }
            if (team.Position != null)
                values += ", Position = " + team.Position;
            return values + " ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlStatAgrTeam team = new SqlStatAgrTeam();
            team.Id = Convert.ToUInt64(dbDataRecord[i++]);
            team.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            team.TypeMatch = (TypeMatch)Convert.ToByte(dbDataRecord[i++]);
            team.Season = Convert.ToUInt32(dbDataRecord[i++]);
            team.TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            // Column 0 is the id and columns 1 to 4 are the fixed fields, so the texts start at i
            // = 5. t and i advance together, which leaves i at 16 for Position after the eleven
            // texts.
            string[] texts = new string[TextFields.Length];
            for (int t = 0; t < texts.Length; t++, i++)
                texts[t] = dbDataRecord.IsDBNull(i) ? null : (string)dbDataRecord[i];
            team.TeamProfile = texts[0];
            team.Stadium = texts[1];
            team.LastGame = texts[2];
            team.RawOffStat = texts[3];
            team.RawDefStat = texts[4];
            team.RawOffRank = texts[5];
            team.RawDefRank = texts[6];
            team.RawTeamVsOpponent = texts[7];
            team.RawOpponentVsTeam = texts[8];
            team.RawSeasonWin = texts[9];
            team.VictoryDefeatNeutral = texts[10];
            team.Position = Convert.ToUInt16(dbDataRecord[i++]);
            return team;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrTeam();
        }
    }
}
