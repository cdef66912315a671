/*
 * Maps SqlGamePlanSpecial objects to the TableGamePlanSpecial table. GetField names the three
 * stored columns, and GetValue renders them for an insert in the same order. GetFieldValue renders
 * only the non-null ones as update assignments. BindRecord rebuilds an object from a row whose row
 * id comes first.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableGamePlanSpecial : SqlTable
    {
        public SqlTableGamePlanSpecial()
        {
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public SqlTableGamePlanSpecial(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableGamePlanSpecial";
        }

        public override string GetField()
        {
            string sqlRequest = "  IdTeam";
            sqlRequest += ", IdCriteria";
            sqlRequest += ", PlayVsKick";
            sqlRequest += " ";

            return sqlRequest;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlGamePlanSpecial oSqlGamePlanSpecial =
                sqlObject as SqlGamePlanSpecial;
            // IdTeam is written inside single quotes, while IdCriteria and PlayVsKick are written
            // bare, in GetField's column order.
            string sqlRequest = " '" + oSqlGamePlanSpecial.IdTeam + "'";
            sqlRequest += ", " + oSqlGamePlanSpecial.IdCriteria;
            sqlRequest += ", " + oSqlGamePlanSpecial.PlayVsKick;
            sqlRequest += " ";

            return sqlRequest;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlGamePlanSpecial oSqlGamePlanSpecial =
                sqlObject as SqlGamePlanSpecial;
            // Each non-null field adds ", Name = value", so the result starts with a comma
            // whenever any field is set and is empty when none is. For example, setting only
            // PlayVsKick = 1 gives ", PlayVsKick = 1".
            string sqlRequest = "";

            if (oSqlGamePlanSpecial.IdTeam != null)
                sqlRequest += ", IdTeam = '" + oSqlGamePlanSpecial.IdTeam + "'";
            if (oSqlGamePlanSpecial.IdCriteria != null)
                sqlRequest += ", IdCriteria = " + oSqlGamePlanSpecial.IdCriteria;
            if (oSqlGamePlanSpecial.PlayVsKick != null)
                sqlRequest += ", PlayVsKick = " + oSqlGamePlanSpecial.PlayVsKick;

            return sqlRequest;
        }


        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 0 is the row id, and columns 1 to 3 follow GetField order. PlayVsKick is
            // narrowed to a byte, so the stored value has to fit 0 to 255.
            SqlGamePlanSpecial sqlGamePlanSpecial =
                new SqlGamePlanSpecial
                    {
                        Id = Convert.ToUInt64(dbDataRecord[0]),
                        IdTeam = Convert.ToUInt64(dbDataRecord[1]),
                        IdCriteria = Convert.ToUInt64(dbDataRecord[2]),
                        PlayVsKick = Convert.ToByte(dbDataRecord[3])
                    };

            return sqlGamePlanSpecial;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryGamePlanSpecial();
        }
    }
}
