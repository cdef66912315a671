/*
 * Read-only table mapping for InfoGameClass rows, each pairing a game id with its TypeGameClass.
 * Only the table name, field list, row binding and dictionary are provided; the update and value
 * builders throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Filter;


namespace Server.Sql.Table
{
    public class SqlTableInfoGameClass : SqlTable
    {
        public SqlTableInfoGameClass() { }
        public SqlTableInfoGameClass( SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "InfoGameClass"; }
        public override string GetField(){ 
            string s = "  IdGame, TypeGameClass"; 
            return s; 
        }
        public override string GetTableField() { return GetField(); }
        protected override string GetValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        protected override string GetFieldValue(SqlObject sqlObject) { throw new NotImplementedException(); }


        /// <summary>
        /// Reads the columns by position: 0 is the Id, 1 is IdGame and 2 is the TypeGameClass byte,
        /// so the select must return them in that order. A stored byte of 3, for example, becomes
        /// (TypeGameClass)3.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoGameClass sqlInfoGameClass = new SqlInfoGameClass();
            sqlInfoGameClass.Id = Convert.ToUInt32(dbDataRecord[0]);
            sqlInfoGameClass.IdGame = Convert.ToUInt32(dbDataRecord[1]);
            sqlInfoGameClass.TypeGameClass = (TypeGameClass)Convert.ToByte(dbDataRecord[2]);

            return sqlInfoGameClass;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInfoGameClass();
        }
    }
    
    
}
