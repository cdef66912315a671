using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TableWorld, the one row a world database holds about its world, to SqlWorld. Read only.
    /// </summary>
    public class SqlTableWorld : SqlTable
    {
        public SqlTableWorld() { }
        public SqlTableWorld(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TableWorld"; }
        public override string GetTableField() { return "  TypeTimeZone "; }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlWorld sqlWorld = new SqlWorld();
            sqlWorld.Id = Convert.ToUInt64(dbDataRecord[0]);
            sqlWorld.TypeTimezone = (TypeTimezone)Convert.ToByte(dbDataRecord[1]);
            return sqlWorld;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryWorld(); }
    }
}
