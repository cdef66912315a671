/*
 * Reads, for each player type, its numbered list of replacement types. It overrides neither
 * GetValue nor GetFieldValue. BindRecord maps the ID and the three GetField columns by fixed
 * position.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoPlayerTypeReplace rows (which player type stands in for another, in order) to
    /// SqlInfoPlayerTypeReplace. Static data: the list-based update builders throw.
    /// </summary>
    public class SqlTableInfoPlayerTypeReplace : SqlTable
    {
        public SqlTableInfoPlayerTypeReplace() { }
        public SqlTableInfoPlayerTypeReplace(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "InfoPlayerTypeReplace"; }
        public override string GetField() { return "  IdPlayerType, Number, IdPlayerTypeReplace "; }
        /// <summary>
        /// Selects reuse GetField, so they name the same unqualified columns.
        /// </summary>
        public override string GetTableField() { return GetField(); }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // The fixed indexes 0 to 3 mean the select must return ID, IdPlayerType, Number and
            // IdPlayerTypeReplace in that order; Convert throws on a DBNull in any of them.
            return new SqlInfoPlayerTypeReplace
            {
                Id = Convert.ToUInt64(dbDataRecord[0]),
                IdPlayerType = Convert.ToUInt32(dbDataRecord[1]),
                Number = Convert.ToInt32(dbDataRecord[2]),
                IdPlayerTypeReplace = Convert.ToUInt32(dbDataRecord[3])
            };
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryInfoPlayerTypeReplace(); }
    }
}
