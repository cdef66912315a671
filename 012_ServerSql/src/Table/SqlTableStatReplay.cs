using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps StatReplay rows (one serialized match replay each) to SqlStatReplay. SqlHandler runs
    /// only SQL text, so the replay bytes go in as a hexadecimal blob literal, which SQLite and
    /// MySQL both read as binary.
    /// </summary>
    public class SqlTableStatReplay : SqlTable
    {
        public SqlTableStatReplay() { }
        public SqlTableStatReplay(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "StatReplay"; }
        public override string GetField() { return "  Data "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatReplay replay = (SqlStatReplay)sqlObject;
            return "  X'" + BitConverter.ToString(replay.Data ?? new byte[0]).Replace("-", "") + "' ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlStatReplay { Id = Convert.ToUInt64(dbDataRecord[0]), Data = dbDataRecord[1] as byte[] };
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryStatReplay(); }
    }
}
