/*
 * Converts a team's light game plan between SqlGamePlanLight and SQL text; the plan is a playbook
 * type plus seven int sliders. GetValue and GetField share one column order, and GetFieldValue
 * emits only the set properties. BindRecord expects the ID first, then that same order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TableGamePlanLight rows, one light plan per team and playbook, to SqlGamePlanLight.
    /// The list-based update builders throw.
    /// </summary>
    public class SqlTableGamePlanLight : SqlTable
    {
        public SqlTableGamePlanLight() { }
        public SqlTableGamePlanLight(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "TableGamePlanLight"; }

        public override string GetField()
        {
            string s = "  IdTeam, TypePlaybook";
            s += ", PassRun, TackleLine, DirectFeint, HbFb, ShortLong, BlitzNoYes, ZoneMan ";
            return s;
        }

        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlGamePlanLight plan = sqlObject as SqlGamePlanLight;
            string s = "  " + plan.IdTeam;
            // TypePlaybook must be set, because .Value throws InvalidOperationException when it is
            // null; the sliders below fall back to a default instead.
            s += ", " + (byte)plan.TypePlaybook.Value;
            // GetValueOrDefault() on an int? gives 0, so a null PassRun inserts 0, not the 50 that
            // the defensive plan uses.
            s += ", " + plan.PassRun.GetValueOrDefault();
            s += ", " + plan.TackleLine.GetValueOrDefault();
            s += ", " + plan.DirectFeint.GetValueOrDefault();
            s += ", " + plan.HbFb.GetValueOrDefault();
            s += ", " + plan.ShortLong.GetValueOrDefault();
            s += ", " + plan.BlitzNoYes.GetValueOrDefault();
            s += ", " + plan.ZoneMan.GetValueOrDefault() + " ";
            return s;
        }

        /// <summary>
        /// Only properties that have a value add a ", Column = value" piece. The playbook is
        /// written as its byte, so a playbook whose enum value is 2 gives ", TypePlaybook = 2".
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlGamePlanLight plan = sqlObject as SqlGamePlanLight;
            string s = "";
            if (plan.IdTeam.HasValue) s += ", IdTeam = " + plan.IdTeam;
            if (plan.TypePlaybook.HasValue) s += ", TypePlaybook = " + (byte)plan.TypePlaybook.Value;
            if (plan.PassRun.HasValue) s += ", PassRun = " + plan.PassRun;
            if (plan.TackleLine.HasValue) s += ", TackleLine = " + plan.TackleLine;
            if (plan.DirectFeint.HasValue) s += ", DirectFeint = " + plan.DirectFeint;
            if (plan.HbFb.HasValue) s += ", HbFb = " + plan.HbFb;
            if (plan.ShortLong.HasValue) s += ", ShortLong = " + plan.ShortLong;
            if (plan.BlitzNoYes.HasValue) s += ", BlitzNoYes = " + plan.BlitzNoYes;
            if (plan.ZoneMan.HasValue) s += ", ZoneMan = " + plan.ZoneMan;
            return s;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlGamePlanLight plan = new SqlGamePlanLight();
            int i = 0;
            // Column 0 is the ID. The rest follow GetField: first the playbook, read as a byte and
            // cast to TypeGameClass, then the seven sliders as Int32.
            plan.Id = Convert.ToUInt64(dbDataRecord[i++]);
            plan.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            plan.TypePlaybook = (TypeGameClass)Convert.ToByte(dbDataRecord[i++]);
            plan.PassRun = Convert.ToInt32(dbDataRecord[i++]);
            plan.TackleLine = Convert.ToInt32(dbDataRecord[i++]);
            plan.DirectFeint = Convert.ToInt32(dbDataRecord[i++]);
            plan.HbFb = Convert.ToInt32(dbDataRecord[i++]);
            plan.ShortLong = Convert.ToInt32(dbDataRecord[i++]);
            plan.BlitzNoYes = Convert.ToInt32(dbDataRecord[i++]);
            plan.ZoneMan = Convert.ToInt32(dbDataRecord[i++]);
            return plan;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryGamePlanLight(); }
    }
}
