/*
 * Maps SqlTeamScout objects to TableTeamScout, which has five written columns: IdTeam, IdPlayer,
 * Scouted, Season and Day. GetValue writes all five in that order. GetFieldValue writes only the
 * set ones as ", column = value" fragments. BindRecord reads ID at position 0, followed by the
 * five columns in the same order.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;
using Server.Sql.Filter;
using System;

namespace Server.Sql.Table
{
    public class SqlTableTeamScout : SqlTable
    {
        public SqlTableTeamScout()
        {
        }

        public SqlTableTeamScout(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw(new NotImplementedException());
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw(new NotImplementedException());
        }

        public override string GetTableName()
        {
            return ("TableTeamScout");
        }

        public override string GetField()
        {
            string strReturn = "";
            strReturn += "  IdTeam ";
            strReturn += ", IdPlayer ";
            strReturn += ", Scouted ";
            strReturn += ", Season ";
            strReturn += ", Day ";

            return (strReturn);
        }

        public override string GetTableField()
        {
            return (GetField());
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlTeamScout sqlTeamScout = sqlObject as SqlTeamScout;
            // Values are placed unquoted in GetField's order; for example, IdTeam 4 and IdPlayer
            // 90 start the list as "  4, 90".
            string strReturn = "  " + sqlTeamScout.IdTeam;
            strReturn += ", " + sqlTeamScout.IdPlayer;
            strReturn += ", " + sqlTeamScout.Scouted;
            strReturn += ", " + sqlTeamScout.Season;
            strReturn += ", " + sqlTeamScout.Day;

            return (strReturn);
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTeamScout sqlTeamScout = sqlObject as SqlTeamScout;
            string strReturn = "";

            if (sqlTeamScout.IdTeam.HasValue)
            {
                strReturn += ", IdTeam = " + sqlTeamScout.IdTeam.Value;
            }
            if (sqlTeamScout.IdPlayer.HasValue)
            {
                strReturn += ", IdPlayer = " + sqlTeamScout.IdPlayer.Value;
            }
            if (sqlTeamScout.Scouted.HasValue)
            {
                // Scouted goes through Convert.ToUInt16, so it is written as a plain number.
                strReturn += ", Scouted = " + Convert.ToUInt16(sqlTeamScout.Scouted);
            }

            if (sqlTeamScout.Season.HasValue)
            {
                strReturn += ", Season = " + sqlTeamScout.Season.Value;
            }
            if (sqlTeamScout.Day.HasValue)
            {
                strReturn += ", Day = " + sqlTeamScout.Day.Value;
            }

            return (strReturn);
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTeamScout sqlTeamScout = new SqlTeamScout();

            int i = 0;
            sqlTeamScout.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlTeamScout.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            sqlTeamScout.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            // Scouted and Season are read as 16-bit unsigned values, so stored values outside
            // 0-65535 throw OverflowException.
            sqlTeamScout.Scouted = Convert.ToUInt16(dbDataRecord[i++]);
            sqlTeamScout.Season = Convert.ToUInt16(dbDataRecord[i++]);
            // Day passes through Convert.ToByte before being widened to UInt16, so a stored day
            // above 255 throws OverflowException. For example, 31 reads as 31, while 300 fails.
            sqlTeamScout.Day = Convert.ToUInt16(Convert.ToByte(dbDataRecord[i++]));


            return (sqlTeamScout);
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTeamScout();
        }
    }
}
