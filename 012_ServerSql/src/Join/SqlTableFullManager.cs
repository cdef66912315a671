/*
 * Reads managers with their team's league, name and city. Each TableManager row is left-joined to
 * its team, the filter supplies the WHERE and ORDER BY clauses, and BindRecord fills a
 * SqlFullManager by column position, turning NULL columns into null or default values. A manager
 * is returned even when it has no team.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// The managers of TableManager, their affinity and last connection, name, type, team and world,
    /// with the league, name and city of their team from TableTeam.
    /// </summary>
    public class SqlTableFullManager : SqlTable
    {
        public SqlTableFullManager() { }
        public SqlTableFullManager(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TableManager"; }
        public override string GetTableField() { return "  TableTeam.TypeLeague, TableManager.Affinity, TableManager.DateConnection, TableManager.Name, TableManager.TypeManager,"
            + " TableManager.IdTeam, TableManager.IdWorld, TableTeam.Name, TableTeam.City "; }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query = " SELECT TableManager.ID," + GetTableField();
            // Because this is a left join, a manager whose IdTeam is null or matches no team still
            // comes back, with NULL team columns.
            query += " FROM TableManager LEFT JOIN TableTeam ON TableTeam.ID = TableManager.IdTeam ";
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
            return query;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlFullManager sqlFullManager = new SqlFullManager();
            sqlFullManager.Id = Convert.ToUInt64(dbDataRecord[0]);
            // A NULL league, as for a manager without a team, falls back to the enum's default
            // value rather than null, because TypeLeague is not nullable on SqlFullManager.
            sqlFullManager.TypeLeague = dbDataRecord[1] is DBNull ? default(TypeLeague) : (TypeLeague)Convert.ToByte(dbDataRecord[1]);
            sqlFullManager.Affinity = dbDataRecord[2] is DBNull ? (uint?)null : Convert.ToUInt32(dbDataRecord[2]);
            sqlFullManager.DateConnection = dbDataRecord[3] is DBNull ? (DateTime?)null : Convert.ToDateTime(dbDataRecord[3]);
            // Using "as string" turns a NULL name into null instead of throwing.
            sqlFullManager.Name = dbDataRecord[4] as string;
            sqlFullManager.Manager = dbDataRecord[5] is DBNull ? (TypeManager?)null : (TypeManager)Convert.ToByte(dbDataRecord[5]);
            sqlFullManager.IdTeam = dbDataRecord[6] is DBNull ? (ulong?)null : Convert.ToUInt64(dbDataRecord[6]);
            sqlFullManager.IdWorld = dbDataRecord[7] is DBNull ? (ulong?)null : Convert.ToUInt64(dbDataRecord[7]);
            // Columns 8 and 9 are TableTeam.Name and TableTeam.City, and both are null when the
            // manager has no team.
            sqlFullManager.TeamName = dbDataRecord[8] as string;
            sqlFullManager.City = dbDataRecord[9] as string;
            return sqlFullManager;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryFullManager(); }
    }
}
