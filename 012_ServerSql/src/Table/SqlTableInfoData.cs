/*
 * Reads named numeric settings from InfoData into SqlInfoData. All four insert and update builders
 * throw NotImplementedException, so through this class the rows can only be read.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoData rows, named numeric settings, to SqlInfoData. Read-only here.
    /// </summary>
    public class SqlTableInfoData : SqlTable
    {
        public SqlTableInfoData() { }
        public SqlTableInfoData(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "InfoData"; }
        /// <summary>
        /// Only Name and Value are listed; BindRecord also expects the ID as column 0, before them.
        /// </summary>
        public override string GetField() { return "  Name, Value "; }
        public override string GetTableField() { return GetField(); }
        protected override string GetValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        protected override string GetFieldValue(SqlObject sqlObject) { throw new NotImplementedException(); }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoData infoData = new SqlInfoData();
            infoData.Id = Convert.ToUInt64(dbDataRecord[0]);
            // Convert.ToString turns a DBNull name into an empty string rather than null.
            infoData.Name = Convert.ToString(dbDataRecord[1]);
            infoData.Value = Convert.ToDouble(dbDataRecord[2]);
            return infoData;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionary<SqlInfoData>(); }
    }
}
