/*
 * Adds team details to a player query by joining TableTeam four times, once for each team ID the
 * player row holds: current, university, high school and previous. GetField and GetTableField
 * return the same nine alias-qualified columns, and BindRecord reads them in that order into one
 * SqlPlayerMore. GetTableName throws NotSupportedException, so this join cannot be asked for a
 * single table name.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerMore : ISqlJoinPlayer
    {
        public string GetTableName ()
        {
            throw new NotSupportedException();
        }

        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var query = " LEFT JOIN TableTeam";
            query += " ON TableTeam.ID = TablePlayer.IdTeam";

            // Each extra copy of TableTeam gets its own alias so that the four joins and their
            // columns stay distinct.
            query += " LEFT JOIN TableTeam TableTeamUniversity";
            query += " ON TableTeamUniversity.ID = TablePlayer.IdTeamUniversity";

            query += " LEFT JOIN TableTeam TableTeamHighSchool";
            query += " ON TableTeamHighSchool.ID = TablePlayer.IdTeamHighSchool";

            query += " LEFT JOIN TableTeam TableTeamPrevious";
            query += " ON TableTeamPrevious.ID = TablePlayer.IdTeamPrevious";

            return query;
        }

        public string GetField ()
        {
            string str = ", TableTeam.Name ";
            str += ", TableTeam.City ";
            str += ", TableTeam.ColorPrimary";

            str += ", TableTeamUniversity.Name ";
            str += ", TableTeamUniversity.City ";

            str += ", TableTeamHighSchool.Name ";
            str += ", TableTeamHighSchool.City ";

            str += ", TableTeamPrevious.Name ";
            str += ", TableTeamPrevious.City ";

            return str;
        }

        public string GetTableField ()
        {
            // The columns are already alias-qualified, so the bare and qualified lists are
            // identical.
            return GetField ();
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var moreTeam = new SqlPlayerMore();

            // Every column is read whether or not it is null. A null name or city becomes an empty
            // string and a null colour becomes 0, so i always advances by exactly nine (from 20 to
            // 29, for example). A SqlPlayerMore is attached even when the player has no team.
            moreTeam.TeamName = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);
            moreTeam.TeamCity = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);
            moreTeam.ColorPrimary = (dbDataRecord.IsDBNull(i++)? 0 : Convert.ToUInt32(dbDataRecord[i - 1]));

            moreTeam.TeamUniversityName = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);
            moreTeam.TeamUniversityCity = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);

            moreTeam.TeamHighSchoolName = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);
            moreTeam.TeamHighSchoolCity = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);

            moreTeam.TeamPreviousName = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);
            moreTeam.TeamPreviousCity = (dbDataRecord.IsDBNull(i++)? string.Empty : (string)dbDataRecord[i - 1]);

            sqlPlayer.AddJoin(moreTeam);

            return sqlPlayer as SqlObject;
        }
    }
}
