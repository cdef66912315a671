/*
 * Adds draft-round detail to a TableDraftRound query. GetJoin supplies LEFT JOINs to the drafted
 * player, the drafting team, and the player's university and high school teams. GetField supplies
 * the matching extra select columns, and BindRecord reads those columns from each row into a
 * SqlDraftRoundMore that it attaches to the caller's SqlDraftRoundJoin. GetField and BindRecord
 * must list the same eleven columns in the same order, because BindRecord reads them purely by
 * position from the shared index.
 */
using System;
using System.Data.Common;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public class SqlJoinDraftRoundMore : ISqlJoinDraft
    {
        public string GetTableName()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only joins onto TableDraftRound: any other table name throws before any SQL is built.
        /// LEFT JOIN keeps a draft round in the result even when its player or team row is missing,
        /// and leaves those columns NULL.
        /// </summary>
        public string GetJoin(string tableName)
        {
            if (tableName != "TableDraftRound")
                throw new Exception("Bad join on TableDraftRound");

            string sqlJoin = " LEFT JOIN TablePlayer";
            sqlJoin += " ON TablePlayer.ID = TableDraftRound.IdPlayer";
            sqlJoin += " LEFT JOIN TableTeam";
            sqlJoin += " ON TableTeam.ID = TableDraftRound.IdTeam";
            

            // TableTeam is joined twice more, under the aliases TableTeamUniversity and
            // TableTeamHighSchool, so two different team ids on the player row can be resolved
            // without the column names clashing.
            sqlJoin += " LEFT JOIN TableTeam TableTeamUniversity";
            sqlJoin += " ON TableTeamUniversity.ID = TablePlayer.IdTeamUniversity";
            
            sqlJoin += " LEFT JOIN TableTeam TableTeamHighSchool";
            sqlJoin += " ON TableTeamHighSchool.ID = TablePlayer.IdTeamHighSchool";

            return sqlJoin;
        }

        public string GetField()
        {
            // Every column starts with a comma because the list is appended after the base table's
            // own columns. The order here is the read order in BindRecord: team name, team city,
            // player name, surname, university city and name, high school city and name, player
            // type, height, weight.
            string sqlFields = ", TableTeam.Name ";
            sqlFields += ", TableTeam.City ";
            sqlFields += ", TablePlayer.Name ";
            sqlFields += ", TablePlayer.Surname ";
            sqlFields += ", TableTeamUniversity.City ";
            sqlFields += ", TableTeamUniversity.Name ";
            sqlFields += ", TableTeamHighSchool.City ";
            sqlFields += ", TableTeamHighSchool.Name ";
            sqlFields += ", TablePlayer.IdPlayerType ";
            sqlFields += ", TablePlayer.Height ";
            sqlFields += ", TablePlayer.Weight ";

            return sqlFields;
        }

        /// <summary>
        /// Reads the eleven join columns starting at i and advances i past them through ref, so the
        /// caller can keep reading later columns. For example, entering with i = 5 reads columns 5
        /// to 15 and leaves i at 16. Each read increments i first and then indexes i - 1.
        /// </summary>
        public SqlObject BindRecord(DbDataRecord dbDataRecord, SqlDraftRoundJoin sqlDraftRoundJoin, ref int i)
        {
            SqlDraftRoundMore sqlDraftRoundMore = new SqlDraftRoundMore ();
            // Team name and city are checked for NULL like the rest, so a round with no matching
            // team reads them as empty strings.
            sqlDraftRoundMore.TeamName = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty;
            sqlDraftRoundMore.TeamCity = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty;
            sqlDraftRoundMore.PlayerName = (!dbDataRecord.IsDBNull(i++))? (string)dbDataRecord[i - 1]:string.Empty;
            sqlDraftRoundMore.PlayerSurname = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty; 
            sqlDraftRoundMore.TeamUniversityCity = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty; 
            sqlDraftRoundMore.TeamUniversityName = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty; 
            sqlDraftRoundMore.TeamHighSchoolCity = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty; 
            sqlDraftRoundMore.TeamHighSchoolName = (!dbDataRecord.IsDBNull(i++)) ? (string)dbDataRecord[i - 1] : string.Empty;
            // A NULL player type, height or weight becomes 0. The player type is read as a byte
            // and cast to Player_Type.
            sqlDraftRoundMore.TypePlayer = (Player_Type)((!dbDataRecord.IsDBNull(i++))? Convert.ToByte(dbDataRecord[i - 1]):0);
            sqlDraftRoundMore.Height = (!dbDataRecord.IsDBNull(i++))? Convert.ToSingle(dbDataRecord[i - 1]):0;
            sqlDraftRoundMore.Weight = (!dbDataRecord.IsDBNull(i++)) ? Convert.ToSingle(dbDataRecord[i - 1]) : 0; 


            // The new object is attached to the join passed in, and that same join object is
            // returned rather than the SqlDraftRoundMore.
            sqlDraftRoundJoin.AddJoin(sqlDraftRoundMore);
            
            return sqlDraftRoundJoin;
        }

    }
}
