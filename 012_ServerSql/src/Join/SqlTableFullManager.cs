using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// The managers of TableManager, their affinity and last connection, with the league of their team
    /// from TableTeam.
    /// </summary>
    public class SqlTableFullManager : SqlTable
    {
        public SqlTableFullManager() { }
        public SqlTableFullManager(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TableManager"; }
        public override string GetTableField() { return "  TableTeam.TypeLeague, TableManager.Affinity, TableManager.DateConnection "; }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query = " SELECT TableManager.ID," + GetTableField();
            query += " FROM TableManager LEFT JOIN TableTeam ON TableTeam.ID = TableManager.IdTeam ";
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
            return query;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlFullManager sqlFullManager = new SqlFullManager();
            sqlFullManager.Id = Convert.ToUInt64(dbDataRecord[0]);
            sqlFullManager.TypeLeague = dbDataRecord[1] is DBNull ? default(TypeLeague) : (TypeLeague)Convert.ToByte(dbDataRecord[1]);
            sqlFullManager.Affinity = dbDataRecord[2] is DBNull ? (uint?)null : Convert.ToUInt32(dbDataRecord[2]);
            sqlFullManager.DateConnection = dbDataRecord[3] is DBNull ? (DateTime?)null : Convert.ToDateTime(dbDataRecord[3]);
            return sqlFullManager;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryFullManager(); }
    }
}
