/*
 * Reads the stock team names from TableDefaultTeam as SqlDefaultTeam objects, gathered into
 * SqlDictionaryTeamDefault. Every member that builds an insert or update throws
 * NotImplementedException, so this table serves reads only.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TableDefaultTeam, the stock team names. Read-only here.
    /// </summary>
    public class SqlTableDefaultTeam : SqlTable
    {
        public SqlTableDefaultTeam() { }
        public SqlTableDefaultTeam(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        /// <summary>
        /// These four builders throw NotImplementedException, so any insert or update path that
        /// reaches them fails with that exception.
        /// </summary>
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "TableDefaultTeam"; }
        public override string GetField() { return "  Name "; }
        public override string GetTableField() { return GetField(); }
        protected override string GetValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        protected override string GetFieldValue(SqlObject sqlObject) { throw new NotImplementedException(); }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 0 is the row id and column 1 is the name; a NULL name becomes an empty string
            // through Convert.ToString.
            return new SqlDefaultTeam { Id = Convert.ToUInt64(dbDataRecord[0]), Name = Convert.ToString(dbDataRecord[1]) };
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryTeamDefault(); }
    }
}
