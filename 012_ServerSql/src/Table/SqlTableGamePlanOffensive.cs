/*
 * Maps offensive game plans to and from the TableGamePlanOffensive table. GetField fixes the
 * column order. GetValue follows that order when rendering all values, and BindRecord follows it
 * when reading a row back by position after a leading Id column. GetFieldValue emits a fragment
 * only for each field that is set, so a partial object touches only those columns. IdTeam is
 * rendered as a quoted literal in both value builders, while the ratio fields are written as bare
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    #region CODE DE L'OBJET
    public class SqlTableGamePlanOffensive : SqlTable
    {
        public SqlTableGamePlanOffensive() : base() { }
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public SqlTableGamePlanOffensive(SqlHandler sqlHandler)
            : this()
        {
            this.SetSqlHandler(sqlHandler);
        }

        #region Getter/Setter
        #endregion

        public override string GetTableName()
        {
            return "TableGamePlanOffensive";
        }

        public override string GetField()
        {
            string sqlQuery = "  IdTeam";
            sqlQuery += ", IdCriteria";
            sqlQuery += ", PassVsRun";
            sqlQuery += ", TackleVsLine";
            sqlQuery += ", DirectVsFeint";
            sqlQuery += ", RbVSFb";
            sqlQuery += ", BlockVSTrace";
            sqlQuery += ", ShortVsMiddleLong";
            // TypeFormation is the last of nine columns; BindRecord reads ten positions because
            // the Id comes first.
            sqlQuery += ", TypeFormation  ";
            sqlQuery += " ";
            return sqlQuery;
        }

        public override string GetTableField()
        {
            string sqlQuery = GetField();
            return sqlQuery;
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // The as cast gives null for any other object type, which then fails with
            // NullReferenceException at the first member access.
            SqlGamePlanOffensive sqlGamePlanOffensive = sqlObject as SqlGamePlanOffensive;

            string sqlQuery = " '" + sqlGamePlanOffensive.IdTeam + "'";
            sqlQuery += ", " + sqlGamePlanOffensive.IdCriteria;
            sqlQuery += ", " + sqlGamePlanOffensive.PassVsRun;
            sqlQuery += ", " + sqlGamePlanOffensive.TackleVsLine;
            sqlQuery += ", " + sqlGamePlanOffensive.DirectVsFeint;
            sqlQuery += ", " + sqlGamePlanOffensive.RbVSFb;
            sqlQuery += ", " + sqlGamePlanOffensive.BlockVSTrace;
            sqlQuery += ", " + sqlGamePlanOffensive.ShortVsMiddleLong;
            // The enum is written as its numeric byte code; casting a null TypeFormation throws
            // InvalidOperationException.
            sqlQuery += ", " + (byte) sqlGamePlanOffensive.TypeFormation;

            sqlQuery += " ";
            return sqlQuery;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlGamePlanOffensive sqlGamePlanOffensive = sqlObject as SqlGamePlanOffensive;

            // Unlike GetValue, this adds no trailing space. With nothing set the result is an
            // empty string; otherwise it starts with a comma, for example ", PassVsRun = 60".
            string sqlQuery = "";
            if (sqlGamePlanOffensive.IdTeam.HasValue)
            {
                sqlQuery += ", IdTeam = '" + sqlGamePlanOffensive.IdTeam + "'";
            }
            if (sqlGamePlanOffensive.IdCriteria.HasValue)
            {
                sqlQuery += ", IdCriteria = " + sqlGamePlanOffensive.IdCriteria;
            }
            if (sqlGamePlanOffensive.PassVsRun.HasValue)
            {
                sqlQuery += ", PassVsRun = " + sqlGamePlanOffensive.PassVsRun;
            }
            if (sqlGamePlanOffensive.TackleVsLine.HasValue)
            {
                sqlQuery += ", TackleVsLine = " + sqlGamePlanOffensive.TackleVsLine;
            }
            if (sqlGamePlanOffensive.DirectVsFeint.HasValue)
            {
                sqlQuery += ", DirectVsFeint = " + sqlGamePlanOffensive.DirectVsFeint;
            }
            if (sqlGamePlanOffensive.RbVSFb.HasValue)
            {
                sqlQuery += ", RbVSFb = " + sqlGamePlanOffensive.RbVSFb;
            }
            if (sqlGamePlanOffensive.BlockVSTrace.HasValue)
            {
                sqlQuery += ", BlockVSTrace = " + sqlGamePlanOffensive.BlockVSTrace;
            }
            if (sqlGamePlanOffensive.ShortVsMiddleLong.HasValue)
            {
                sqlQuery += ", ShortVsMiddleLong = " + sqlGamePlanOffensive.ShortVsMiddleLong;
            }
            if (sqlGamePlanOffensive.TypeFormation.HasValue)
            {
                // In this fragment the formation code is quoted, for example ", TypeFormation =
                // '2'", whereas GetValue writes it unquoted.
                sqlQuery += ", TypeFormation = '" + (byte) sqlGamePlanOffensive.TypeFormation + "'";
            }
            return sqlQuery;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlObject = new SqlGamePlanOffensive();
            int iField = 0;

            // IdTeam and IdCriteria are read as 64-bit values, while the six plan fields must fit
            // in a byte or Convert.ToByte throws OverflowException.
            sqlObject.Id = Convert.ToUInt64(dbDataRecord[iField++]);
            sqlObject.IdTeam = Convert.ToUInt64(dbDataRecord[iField++]);
            sqlObject.IdCriteria = Convert.ToUInt64(dbDataRecord[iField++]);
            sqlObject.PassVsRun = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.TackleVsLine = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.DirectVsFeint = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.RbVSFb = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.BlockVSTrace = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.ShortVsMiddleLong = Convert.ToByte(dbDataRecord[iField++]);
            // Casting a byte to TypeFormation does not check that the value is a defined member,
            // so an unknown code is kept as it is.
            sqlObject.TypeFormation = (TypeFormation)Convert.ToByte(dbDataRecord[iField++]);

            return sqlObject;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryGamePlanOffensive();
        }
    }
    #endregion
}
