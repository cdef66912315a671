/*
 * Turns a team's defensive game plan into SQL text and back. GetField names the insert columns and
 * GetValue writes one value for each, in the same order. GetFieldValue writes "Column = value"
 * pieces only for the properties that are set. BindRecord reads a row whose first column is the
 * ID, followed by the GetField columns. Nothing here matches columns by name, so these three text
 * builders and BindRecord must change together whenever a column is added or moved.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps defensive game plans to SqlGamePlanDefensive, as SqlTableGamePlanOffensive does the
    /// offensive ones. The list-based update builders throw.
    /// </summary>
    public class SqlTableGamePlanDefensive : SqlTable
    {
        public SqlTableGamePlanDefensive() { }
        public SqlTableGamePlanDefensive(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "TableGamePlanDefensive"; }

        public override string GetField()
        {
            string s = "  IdTeam, IdCriteria";
            s += ", WithoutBlitzVsWith, DbBlitzVsLbBlitz, DlGapCVsDlRush";
            s += ", ZoneCoverVsManCover, ManBumpVsManShader, ZoneBlitzVsLbCover, TypeFormation ";
            return s;
        }

        /// <summary>
        /// Selects use the same unqualified column list as inserts.
        /// </summary>
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlGamePlanDefensive plan = sqlObject as SqlGamePlanDefensive;
            string s = "  " + plan.IdTeam;
            s += ", " + plan.IdCriteria;
            // An unset slider is written as 50, so a null ZoneCoverVsManCover inserts 50, while
            // GetFieldValue leaves that column out instead.
            s += ", " + plan.WithoutBlitzVsWith.GetValueOrDefault(50);
            s += ", " + plan.DbBlitzVsLbBlitz.GetValueOrDefault(50);
            s += ", " + plan.DlGapCVsDlRush.GetValueOrDefault(50);
            s += ", " + plan.ZoneCoverVsManCover.GetValueOrDefault(50);
            s += ", " + plan.ManBumpVsManShader.GetValueOrDefault(50);
            s += ", " + plan.ZoneBlitzVsLbCover.GetValueOrDefault(50);
            // The formation enum is stored as its byte value; an unset formation becomes the
            // enum's default, whose byte is 0.
            s += ", " + (byte)plan.TypeFormation.GetValueOrDefault() + " ";
            return s;
        }

        /// <summary>
        /// Each piece starts with ", ", so a non-empty result begins with a comma; when every
        /// property is null the result is empty.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlGamePlanDefensive plan = sqlObject as SqlGamePlanDefensive;
            string s = "";
            if (plan.IdTeam.HasValue) s += ", IdTeam = " + plan.IdTeam;
            if (plan.IdCriteria.HasValue) s += ", IdCriteria = " + plan.IdCriteria;
            if (plan.WithoutBlitzVsWith.HasValue) s += ", WithoutBlitzVsWith = " + plan.WithoutBlitzVsWith;
            if (plan.DbBlitzVsLbBlitz.HasValue) s += ", DbBlitzVsLbBlitz = " + plan.DbBlitzVsLbBlitz;
            if (plan.DlGapCVsDlRush.HasValue) s += ", DlGapCVsDlRush = " + plan.DlGapCVsDlRush;
            if (plan.ZoneCoverVsManCover.HasValue) s += ", ZoneCoverVsManCover = " + plan.ZoneCoverVsManCover;
            if (plan.ManBumpVsManShader.HasValue) s += ", ManBumpVsManShader = " + plan.ManBumpVsManShader;
            if (plan.ZoneBlitzVsLbCover.HasValue) s += ", ZoneBlitzVsLbCover = " + plan.ZoneBlitzVsLbCover;
            if (plan.TypeFormation.HasValue) s += ", TypeFormation = " + (byte)plan.TypeFormation.Value;
            return s;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlGamePlanDefensive plan = new SqlGamePlanDefensive();
            int i = 0;
            // Column 0 is the row ID, which GetField does not list; the index i then walks the
            // GetField columns in order, so moving a column there shifts every read below.
            plan.Id = Convert.ToUInt64(dbDataRecord[i++]);
            plan.IdTeam = Convert.ToUInt64(dbDataRecord[i++]);
            plan.IdCriteria = Convert.ToUInt64(dbDataRecord[i++]);
            plan.WithoutBlitzVsWith = Convert.ToByte(dbDataRecord[i++]);
            plan.DbBlitzVsLbBlitz = Convert.ToByte(dbDataRecord[i++]);
            plan.DlGapCVsDlRush = Convert.ToByte(dbDataRecord[i++]);
            plan.ZoneCoverVsManCover = Convert.ToByte(dbDataRecord[i++]);
            plan.ManBumpVsManShader = Convert.ToByte(dbDataRecord[i++]);
            plan.ZoneBlitzVsLbCover = Convert.ToByte(dbDataRecord[i++]);
            // Convert.ToByte throws on DBNull or on a value outside 0 to 255; the byte is then
            // cast to TypeFormation.
            plan.TypeFormation = (TypeFormation)Convert.ToByte(dbDataRecord[i++]);
            return plan;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryGamePlanDefensive(); }
    }
}
