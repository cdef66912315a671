/*
 * Maps rows of the Player_Names table to SqlPlayerName objects for reading. Every update and value
 * builder throws NotImplementedException, so these overrides support reading but not writing.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Utils.Sql.Object;

namespace ToolDB.Utils.Sql.Table {
  internal class SqlTablePlayerName : SqlTable {
    public SqlTablePlayerName() { }
    /// <summary>
    /// The parameterless constructor leaves the handler unset, so queries need this overload.
    /// </summary>
    public SqlTablePlayerName(SqlHandler sqlHandler) {
      SetSqlHandler(sqlHandler);
    }
    public override List<string> GetUpdateField(SqlObject sqlObject) {
      throw new NotImplementedException();
    }
    public override List<string> GetUpdateValue(SqlObject sqlObject) {
      throw new NotImplementedException();
    }
    public override string GetTableName() {
      return "Player_Names";
    }
    /// <summary>
    /// GetTableField returns this same column list.
    /// </summary>
    public override string GetField() {
      var result = " iPart, Name";
      return result;
    }
    public override string GetTableField() {
      return GetField();
    }
    protected override string GetValue(SqlObject sqlObject) {
      throw new NotImplementedException();
    }
    protected override string GetFieldValue(SqlObject sqlObject) {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Columns are read by position: index 0 becomes the UInt64 Id, index 1 the byte Part and index
    /// 2 the Name.
    /// </summary>
    public override SqlObject BindRecord(DbDataRecord dbDataRecord) {
      return new SqlPlayerName { Id = Convert.ToUInt64(dbDataRecord[0])
                            , Part = Convert.ToByte(dbDataRecord[1])
                            , Name = ((string)dbDataRecord[2])
      };
    }
    /// <summary>
    /// Each call returns a new dictionary instance.
    /// </summary>
    public override SqlDictionary GetDictionary() {
      return new SqlDictionaryPlayerName();
    }
  }
}
