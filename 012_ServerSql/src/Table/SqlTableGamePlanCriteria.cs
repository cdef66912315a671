using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableGamePlanCriteria : SqlTable
    {
        public SqlTableGamePlanCriteria() {}

        public SqlTableGamePlanCriteria(SqlHandler sqlHandler)
        {
                SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableGamePlanCriteria";
        }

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
        /// Doubles single quotes so the name stays inside its quoted literal; a null name becomes
        /// an empty literal.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Enum values are written as bytes, so each member must fit in 0 to 255, matching the byte
        /// reads in BindRecord.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    sqlGameOffensivePlan = sqlObject as SqlGamePlanCriteria;
            string querry               = "" + 
                                          " " + (byte) sqlGameOffensivePlan.TypeAttempt;
            querry += ", " + (byte) sqlGameOffensivePlan.TypeClock;
            querry += ", " + (byte) sqlGameOffensivePlan.TypeYardToCover;
            querry += ", " + (byte) sqlGameOffensivePlan.TypeScore;
            querry += ", " + (byte) sqlGameOffensivePlan.TypePosition;
            querry += ", " + (byte) sqlGameOffensivePlan.TypeFormation;
            querry += ", " + sqlGameOffensivePlan.IdTeam;
            querry += ", " + (byte) sqlGameOffensivePlan.TypeGamePlan;
            querry += ",'" + EscapeQuote(sqlGameOffensivePlan.Name) + "'";
            querry += " ";
            return querry;
        }

        /// <summary>
        /// All columns are always written, so an update replaces every criterion and the name.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    sqlGameOffensivePlan = sqlObject as SqlGamePlanCriteria;
            string querry               = "" 
                                          ;

                querry += ", TypeAttempt = '" + (byte) sqlGameOffensivePlan.TypeAttempt + "'";

                querry += ", TypeClock = '" + (byte) sqlGameOffensivePlan.TypeClock + "'";

                querry += ", TypeYardToCover = '" + (byte) sqlGameOffensivePlan.TypeYardToCover + "'";

                querry += ", TypeScore = '" + (byte) sqlGameOffensivePlan.TypeScore + "'";

                querry += ", TypePosition = '" + (byte) sqlGameOffensivePlan.TypePosition + "'";

                querry += ", TypeFormation = '" + (byte) sqlGameOffensivePlan.TypeFormation + "'";

                querry += ", IdTeam = '" + sqlGameOffensivePlan.IdTeam + "'";

                querry += ", TypeGamePlan = '" + (byte) sqlGameOffensivePlan.TypeGamePlan + "'";
                querry += ", Name ='" + EscapeQuote(sqlGameOffensivePlan.Name) + "'";
            return querry;
        }

        /// <summary>
        /// Reads follow the column order of GetField, after the Id at index 0.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlGameOffensivePlan = new SqlGamePlanCriteria();
            int index                = 0;
                sqlGameOffensivePlan.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlGameOffensivePlan.TypeAttempt = (TypeAttempt) Convert.ToByte(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypeClock = (TypeClock) Convert.ToByte(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypeYardToCover = (TypeYardToCover) Convert.ToByte(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypeScore = (TypeScore) Convert.ToByte(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypePosition = (TypePosition) Convert.ToByte(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypeFormation = (TypeFormation) Convert.ToByte(dbDataRecord[index++]);
            sqlGameOffensivePlan.IdTeam = Convert.ToUInt64(dbDataRecord[index++]);

            sqlGameOffensivePlan.TypeGamePlan = (TypeGamePlan) Convert.ToByte(dbDataRecord[index++]);
            sqlGameOffensivePlan.Name = (string) dbDataRecord[index++];
            return sqlGameOffensivePlan;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryGamePlanCriteria();
        }
    }
}
