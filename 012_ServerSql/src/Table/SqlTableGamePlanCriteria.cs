/*
 * Maps SqlGamePlanCriteria objects to rows of TableGamePlanCriteria by producing the SQL text
 * fragments that SqlTable assembles into statements. GetField lists the nine data columns.
 * GetValue renders one object as a value list in that same order, and GetFieldValue renders it as
 * column = value assignments. BindRecord goes the other way and reads a result row by position
 * with the ID first. Because every list is positional, the column order in GetField, GetValue and
 * BindRecord must change together.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableGamePlanCriteria : SqlTable
    {
        public SqlTableGamePlanCriteria() {}

        /// <summary>
        /// Only this constructor attaches a handler; the parameterless one never calls
        /// SetSqlHandler.
        /// </summary>
        public SqlTableGamePlanCriteria(SqlHandler sqlHandler)
        {
                SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableGamePlanCriteria";
        }

        /// <summary>
        /// This order is the contract shared with GetValue and BindRecord, with IdTeam placed
        /// between TypeFormation and TypeGamePlan in each of them.
        /// </summary>
        public override string GetField()
        {
            string querry = "" +
                            " TypeAttempt    " +
                            ", TypeClock      " +
                            ", TypeYardToCover" +
                            ", TypeScore      " +
                            ", TypePosition   " +
                            ", TypeFormation  " +
                            ", IdTeam  " +
                            ", TypeGamePlan  " +
                            ", Name  " +
                            " ";
            return querry;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Doubles single quotes, so a name such as Red's Plan is written as Red''s Plan inside the
        /// literal. A null input returns null, which concatenates as nothing, so a null Name is
        /// stored as the empty literal ''.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Each enum is written as its numeric byte value, so a TypeClock whose underlying value is
        /// 2 appears as 2. Name is the only quoted value.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    sqlGamePlanCriteria = sqlObject as SqlGamePlanCriteria;
            string querry               = "" + 
                                          " " + (byte) sqlGamePlanCriteria.TypeAttempt;
            querry += ", " + (byte) sqlGamePlanCriteria.TypeClock;
            querry += ", " + (byte) sqlGamePlanCriteria.TypeYardToCover;
            querry += ", " + (byte) sqlGamePlanCriteria.TypeScore;
            querry += ", " + (byte) sqlGamePlanCriteria.TypePosition;
            querry += ", " + (byte) sqlGamePlanCriteria.TypeFormation;
            querry += ", " + sqlGamePlanCriteria.IdTeam;
            querry += ", " + (byte) sqlGamePlanCriteria.TypeGamePlan;
            querry += ",'" + EscapeQuote(sqlGamePlanCriteria.Name) + "'";
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Every column is written on every call, so the assignment list always covers all nine
        /// columns. Numbers are quoted here, for example TypeScore = '1'. Each pair starts with a
        /// comma, so the result begins with ", ".
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    sqlGamePlanCriteria = sqlObject as SqlGamePlanCriteria;
            string querry               = "" 
                                          ;

                querry += ", TypeAttempt = '" + (byte) sqlGamePlanCriteria.TypeAttempt + "'";

                querry += ", TypeClock = '" + (byte) sqlGamePlanCriteria.TypeClock + "'";

                querry += ", TypeYardToCover = '" + (byte) sqlGamePlanCriteria.TypeYardToCover + "'";

                querry += ", TypeScore = '" + (byte) sqlGamePlanCriteria.TypeScore + "'";

                querry += ", TypePosition = '" + (byte) sqlGamePlanCriteria.TypePosition + "'";

                querry += ", TypeFormation = '" + (byte) sqlGamePlanCriteria.TypeFormation + "'";

                querry += ", IdTeam = '" + sqlGamePlanCriteria.IdTeam + "'";

                querry += ", TypeGamePlan = '" + (byte) sqlGamePlanCriteria.TypeGamePlan + "'";
                querry += ", Name ='" + EscapeQuote(sqlGamePlanCriteria.Name) + "'";
            return querry;
        }

        /// <summary>
        /// Reads the row by position: column 0 must be the ID, and columns 1 to 9 must follow
        /// GetField's order. The enum columns pass through Convert.ToByte, so a stored value above
        /// 255 throws OverflowException. A value that fits a byte but is not defined in the enum is
        /// still accepted by the cast.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlGamePlanCriteria = new SqlGamePlanCriteria();
            int index                = 0;
                sqlGamePlanCriteria.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlGamePlanCriteria.TypeAttempt = (TypeAttempt) Convert.ToByte(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypeClock = (TypeClock) Convert.ToByte(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypeYardToCover = (TypeYardToCover) Convert.ToByte(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypeScore = (TypeScore) Convert.ToByte(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypePosition = (TypePosition) Convert.ToByte(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypeFormation = (TypeFormation) Convert.ToByte(dbDataRecord[index++]);
            sqlGamePlanCriteria.IdTeam = Convert.ToUInt64(dbDataRecord[index++]);

            sqlGamePlanCriteria.TypeGamePlan = (TypeGamePlan) Convert.ToByte(dbDataRecord[index++]);
            // The direct cast accepts only a string, so the Name column must not be NULL.
            sqlGamePlanCriteria.Name = (string) dbDataRecord[index++];
            return sqlGamePlanCriteria;
        }

        /// <summary>
        /// Returns a new container on each call, typed for the objects that BindRecord builds.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryGamePlanCriteria();
        }
    }
}
