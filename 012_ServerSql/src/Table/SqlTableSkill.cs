/*
 * Turns Skill rows into SqlSkill objects and names the table's columns. The skills are only read
 * here, since both list-based update builders throw NotImplementedException. BindRecord reads the
 * id from column 0, then the columns in GetField's order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps Skill rows to SqlSkill. Skills are static data: the list-based update builders throw.
    /// </summary>
    public class SqlTableSkill : SqlTable
    {
        public SqlTableSkill() { }
        public SqlTableSkill(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "Skill"; }
        public override string GetField() { return "  Name, IdCaracOne, BonusCaracOne, IdCaracTwo, BonusCaracTwo, IdPlayerType "; }
        public override string GetTableField() { return GetField(); }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlSkill skill = new SqlSkill();
            // i walks the record from left to right, so the reads must follow GetField's column
            // order; adding a column means adding a read at the same place.
            int i = 0;
            skill.Id = Convert.ToUInt64(dbDataRecord[i++]);
            skill.Name = dbDataRecord[i++] as string;
            // A NULL characteristic or bonus stays null rather than 0, since TypeCarac has no 0
            // member; a stored 3 becomes TypeCarac.Arm.
            skill.IdCaracOne = dbDataRecord.IsDBNull(i) ? (TypeCarac?)null : (TypeCarac)Convert.ToInt32(dbDataRecord[i]); i++;
            skill.BonusCaracOne = dbDataRecord.IsDBNull(i) ? (float?)null : Convert.ToSingle(dbDataRecord[i]); i++;
            skill.IdCaracTwo = dbDataRecord.IsDBNull(i) ? (TypeCarac?)null : (TypeCarac)Convert.ToInt32(dbDataRecord[i]); i++;
            skill.BonusCaracTwo = dbDataRecord.IsDBNull(i) ? (float?)null : Convert.ToSingle(dbDataRecord[i]); i++;
            // Unlike the other nullable columns, a NULL player type is read as 0.
            skill.IdPlayerType = dbDataRecord.IsDBNull(i) ? 0 : Convert.ToInt32(dbDataRecord[i]); i++;
            return skill;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionarySkill(); }
    }
}
