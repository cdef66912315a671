/*
 * Reads the general manager bonuses from TypeBonusGM into SqlBonusGM objects, gathered into
 * SqlDictionaryBonusGM.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps the general manager bonuses of TypeBonusGM to SqlBonusGM. Read only.
    /// </summary>
    public class SqlTableBonusGM : SqlTable
    {
        public SqlTableBonusGM() { }
        public SqlTableBonusGM(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TypeBonusGM"; }
        public override string GetTableField() { return "  CONSTANT, VALUE, IsOffense "; }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlBonusGM sqlBonusGM = new SqlBonusGM();
            int i = 0;
            // The row id comes first, then CONSTANT, VALUE and IsOffense in order. The id and the
            // value must fit in a byte (0–255), or Convert.ToByte throws OverflowException.
            sqlBonusGM.Id = Convert.ToByte(dbDataRecord[i++]);
            // The cast needs a non-NULL text column; a NULL throws InvalidCastException.
            sqlBonusGM.Constant = (string)dbDataRecord[i++];
            sqlBonusGM.Value = Convert.ToByte(dbDataRecord[i++]);
            sqlBonusGM.IsOffense = Convert.ToBoolean(dbDataRecord[i++]);
            return sqlBonusGM;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryBonusGM(); }
    }
}
