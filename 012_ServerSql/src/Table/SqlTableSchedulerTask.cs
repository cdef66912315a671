/*
 * Converts SqlSchedulerTask objects to and from rows of TableSchedulerTask. GetField lists eight
 * columns, GetValue renders their literals in the same order, and GetFieldValue renders the same
 * columns as column = value assignments. Enum fields are written as integers and numbers unquoted,
 * while DateEnd is a quoted string in SqlConstant.DATETIME_FORMAT. BindRecord reads the Id
 * followed by the same eight columns in sequence, so the three lists and the record layout must
 * stay in step.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableSchedulerTask : SqlTable
    {
        #region SqlTableSchedulerTask Constructors

        /// <summary>
        /// Leaves the handler unset, while the other constructor passes one through SetSqlHandler.
        /// </summary>
        public SqlTableSchedulerTask()
        {
            // EMPTY
        }
       
        public SqlTableSchedulerTask(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        #endregion

        #region SqlTableSchedulerTask Implements SqlTable

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override string GetTableName()
        {
            return "TableSchedulerTask";
        }
        public override string GetField()
        {
            // The order here defines which position each value in GetValue fills. Id is not
            // included.
            string parameter = "  TypeTask";
            parameter += ", Season";
            parameter += ", Day";
            parameter += ", TypeLeague";
            parameter += ", TypeStatus";
            parameter += ", IdWorld";
            parameter += ", Hour";
            parameter += ", DateEnd";
            parameter += " ";
            return parameter;
        }
        public override string GetTableField()
        {
            return GetField();
        }
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlSchedulerTask tableTask = (SqlSchedulerTask)sqlObject;
            // For TypeTask 1, Season 3, Day 2, league 0, status 1, world 7 and hour 14, the result
            // starts "  1, 3, 2, 0, 1, 7, 14, '" and is followed by the formatted date.
            string values = "  " + (int)tableTask.TypeTask;

            values += ", " + tableTask.Season;
            values += ", " + (int)tableTask.Day;
            values += ", " + (int)tableTask.TypeLeague;
            values += ", " + (int)tableTask.TypeStatus;
            values += ", " + tableTask.IdWorld;
            values += ", " + tableTask.Hour;
            // Only DateEnd is quoted, since it is the one value rendered as text.
            values += ", '" + tableTask.DateEnd.ToString(SqlConstant.DATETIME_FORMAT) + "'";

            values += " ";

            return values;
        }
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlSchedulerTask tableTask = (SqlSchedulerTask)sqlObject;
            string values = "";

            // Every assignment, including the first, is prefixed with a comma, so the text begins
            // with ", TypeTask = ".
            values += ", TypeTask = " + (int)tableTask.TypeTask;
            values += ", Season = " + tableTask.Season;
            values += ", Day = " + (int)tableTask.Day;
            values += ", TypeLeague = " + (int)tableTask.TypeLeague;
            values += ", TypeStatus = " + (int)tableTask.TypeStatus;
            values += ", IdWorld = " + tableTask.IdWorld;
            values += ", Hour = " + tableTask.Hour;
            values += ", DateEnd = '" + tableTask.DateEnd.ToString(SqlConstant.DATETIME_FORMAT) + "'";

            values += " ";

            return values;
        }
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlSchedulerTask sqlTask;

            int index;

            // Each index++ reads the next column, so position 0 is Id and positions 1 to 8 follow
            // the GetField order. Inserting a column shifts every later read.
            index = 0;
            sqlTask = new SqlSchedulerTask
            {
                Id = Convert.ToUInt64(dbDataRecord[index++]),
                TypeTask = (TypeTask)Convert.ToByte(dbDataRecord[index++]),
                Season = Convert.ToUInt16(dbDataRecord[index++]),
                Day = (TypeDay)Convert.ToByte(dbDataRecord[index++]),
                TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[index++]), 
                TypeStatus = (TypeStatus)Convert.ToByte(dbDataRecord[index++]),
                IdWorld = Convert.ToUInt32(dbDataRecord[index++]), 
                Hour = Convert.ToByte(dbDataRecord[index++]),
                DateEnd = Convert.ToDateTime(dbDataRecord[index++]),
            };

            return sqlTask;
        }
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionarySchedulerTask();
        }
        #endregion
    }
}
