/*
 * Maps the current world state row to and from the InfoCurrent table. GetValue writes every column
 * in GetField order and needs Date and Stop to be set, because it reads their Value directly.
 * GetFieldValue writes only the columns whose value is present. BindRecord reads a leading Id and
 * then the nine columns by position, converting each to the object's field type. Stop is rendered
 * as 1 or 0 rather than as a boolean literal.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    #region CODE DE L'OBJET
    public class SqlTableInfoCurrent : SqlTable
    {
        public SqlTableInfoCurrent() : base() { }
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public SqlTableInfoCurrent(SqlHandler sqlHandler)
            : this()
        {
            this.SetSqlHandler(sqlHandler);
        }

        #region Getter/Setter
        #endregion

        public override string GetTableName()
        {
            return "InfoCurrent";
        }

        public override string GetField()
        {
            string sqlQuery = "  IdWorld";
            sqlQuery += ", Season";
            sqlQuery += ", Day";
            sqlQuery += ", Hour";
            sqlQuery += ", Date";
            sqlQuery += ", Granularity";
            sqlQuery += ", StartSeason";
            sqlQuery += ", Stop";
            sqlQuery += ", DelayMatch";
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
            SqlInfoCurrent sqlInfoCurrent = (SqlInfoCurrent) sqlObject;

            string sqlQuery = " " + sqlInfoCurrent.IdWorld;
            sqlQuery += ", " + sqlInfoCurrent.Season;
            // Day is written as its numeric code; casting a null Day to int throws
            // InvalidOperationException.
            sqlQuery += ", " + (int) sqlInfoCurrent.Day;
            sqlQuery += ", " + sqlInfoCurrent.Hour;
            // The date is formatted with SqlConstant.DATETIME_FORMAT inside quotes so the database
            // receives a text literal; Date.Value throws InvalidOperationException when Date is
            // null.
            sqlQuery += ", '" + sqlInfoCurrent.Date.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            sqlQuery += ", " + sqlInfoCurrent.Granularity;
            sqlQuery += ", " + sqlInfoCurrent.StartSeason;
            // True becomes 1 and false becomes 0, matching the byte that BindRecord reads back.
            sqlQuery += ", " + (sqlInfoCurrent.Stop.Value ? 1 : 0);
            sqlQuery += ", " + sqlInfoCurrent.DelayMatch;

            sqlQuery += " ";
            return sqlQuery;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlInfoCurrent sqlInfoCurrent = (SqlInfoCurrent) sqlObject;

            // Each present field adds a fragment beginning with a comma, so setting only Season to
            // 3 gives ", Season = 3 ".
            string sqlQuery = "";
            if (sqlInfoCurrent.IdWorld.HasValue)
            {
                sqlQuery += ", IdWorld = " + sqlInfoCurrent.IdWorld;
            }
            if (sqlInfoCurrent.Season.HasValue)
            {
                sqlQuery += ", Season = " + sqlInfoCurrent.Season;
            }
            if (sqlInfoCurrent.Day.HasValue)
            {
                sqlQuery += ", Day = " + (int) sqlInfoCurrent.Day;
            }
            if (sqlInfoCurrent.Hour.HasValue)
            {
                sqlQuery += ", Hour = " + sqlInfoCurrent.Hour;
            }
            if (sqlInfoCurrent.Date.HasValue)
            {
                sqlQuery += ", Date = '" + sqlInfoCurrent.Date.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            }
            if (sqlInfoCurrent.Granularity.HasValue)
            {
                sqlQuery += ", Granularity = " + sqlInfoCurrent.Granularity;
            }
            if (sqlInfoCurrent.StartSeason.HasValue)
            {
                sqlQuery += ", StartSeason = " + sqlInfoCurrent.StartSeason;
            }
            if (sqlInfoCurrent.Stop.HasValue)
            {
                sqlQuery += ", Stop = " + (sqlInfoCurrent.Stop.Value ? 1 : 0);
            }
            if (sqlInfoCurrent.DelayMatch.HasValue)
            {
                sqlQuery += ", DelayMatch = " + sqlInfoCurrent.DelayMatch;
            }

            sqlQuery += " ";
            return sqlQuery;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlObject = new SqlInfoCurrent();
            int iField = 0;

            // Position 0 holds the Id, so each later index is one greater than the column's place
            // in GetField.
            sqlObject.Id = Convert.ToUInt32(dbDataRecord[iField++]);
            sqlObject.IdWorld = Convert.ToUInt32(dbDataRecord[iField++]);
            sqlObject.Season = Convert.ToUInt16(dbDataRecord[iField++]);
            // Day is written as an int but read back as a byte, so a stored code above 255 makes
            // Convert.ToByte throw OverflowException.
            sqlObject.Day = (TypeDay)Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.Hour = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.Date = Convert.ToDateTime(dbDataRecord[iField++]);
            sqlObject.Granularity = Convert.ToUInt16(dbDataRecord[iField++]);
            sqlObject.StartSeason = Convert.ToUInt16(dbDataRecord[iField++]);
            // Only a stored 1 reads as true; 0, 2 or any other byte reads as false.
            sqlObject.Stop = Convert.ToByte(dbDataRecord[iField++]) == 1 ? true : false;
            sqlObject.DelayMatch = Convert.ToUInt16(dbDataRecord[iField++]);

            return sqlObject;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInfoCurrent();
        }
    }
    #endregion
}
