using Server.Sql.Filter;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    /// <summary>
    /// The mails of a team: TableMail joined with its TableMailRecipient rows, on which
    /// SqlFilterMail puts its conditions.
    /// </summary>
    public class SqlTableJoinMail : SqlTableMail
    {
        public SqlTableJoinMail() { }
        public SqlTableJoinMail(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query = " SELECT TableMail.ID," + GetTableField();
            query += " FROM TableMail JOIN TableMailRecipient ON TableMailRecipient.IdMail = TableMail.ID ";
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            query += " ORDER BY " + sqlFilter.GetOrderBy() + " ;";
            return query;
        }
    }
}
