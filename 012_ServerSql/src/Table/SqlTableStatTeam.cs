/*
 * Maps SqlStatTeam objects to and from the StatTeam table as SQL text for the SqlTable base.
 * GetField lists three columns, the team, match and opponent ids; GetValue renders them in the
 * same order, and GetFieldValue renders assignments for the set fields only. BindRecord expects Id
 * at column 0, followed by those three columns.
 */
using Server.Sql.Object;
using Server.Tool;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Server.Sql.Table
{
    public class SqlTableStatTeam : SqlTable
    {
        public SqlTableStatTeam()
            : base()
        {
        }

        public SqlTableStatTeam(SqlHandler sqlHandler)
            : base()
        {
            SetSqlHandler(sqlHandler);
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override String GetTableName()
        {
            return "StatTeam";
        }

        public override String GetField()
        {
            String sqlQuery = "  IdTeam ";
            sqlQuery += ", IdStatMatch ";
            sqlQuery += ", IdTeamOpponent ";
            sqlQuery += " ";
            return sqlQuery;
        }

        public override String GetTableField()
        {
            // Unlike SqlTableContract, the columns are not prefixed with the table name; the same
            // list is returned as it is.
            return GetField();
        }

        protected override String GetValue(SqlObject sqlObject)
        {
            // This is a direct cast, so an argument that is not a SqlStatTeam throws
            // InvalidCastException here.
            SqlStatTeam sqlVictory = (SqlStatTeam)sqlObject;
            String sqlQuery = "  " + sqlVictory.IdTeam;
            sqlQuery += ", " + sqlVictory.IdStatMatch;
            sqlQuery += ", " + sqlVictory.IdTeamOpponent;
            sqlQuery += " ";
            return sqlQuery;
        }

        protected override String GetFieldValue(SqlObject sqlObject)
        {
            SqlStatTeam sqlVictory = (SqlStatTeam)sqlObject;
            String sqlFieldValue = "";
            // With IdTeam 4 and IdTeamOpponent 9 set, the result is ", IdTeam    = 4,
            // IdTeamOpponent  = 9 ", with a leading comma as in SqlTableContract.
            if (sqlVictory.IdTeam.HasValue)
            {
                sqlFieldValue += ", IdTeam    = " + sqlVictory.IdTeam;
            }
            if (sqlVictory.IdStatMatch.HasValue)
            {
                sqlFieldValue += ", IdStatMatch  = " + sqlVictory.IdStatMatch;
            }
            if (sqlVictory.IdTeamOpponent.HasValue)
            {
                sqlFieldValue += ", IdTeamOpponent  = " + sqlVictory.IdTeamOpponent;
            }
            sqlFieldValue += " ";
            return sqlFieldValue;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Uses fixed positions 0 to 3 with no offset parameter, so the query must put Id and
            // these three columns first, in this order. IdTeam and IdTeamOpponent throw
            // OverflowException above 4294967295, and any DBNull column throws.
            return new SqlStatTeam { Id = Convert.ToUInt64(dbDataRecord[0]), IdTeam = (uint?)Convert.ToUInt32(dbDataRecord[1]), IdStatMatch = Convert.ToUInt64(dbDataRecord[2]), IdTeamOpponent = (uint?)Convert.ToUInt32(dbDataRecord[3]) };
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatTeam();
        }
    }
}
