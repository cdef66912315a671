/*
 * Inserts one transaction row through SqlQuery.Insert into the transaction table and hands back
 * only the resulting status flag to the caller.
 */
namespace Tool.Transactions
{
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Sql.Filter;
    using Server.Tool;
    using Server.Sql.Join;

    public class Transaction
    {
        #region Static Methods
        public static bool InsertTransaction(SqlTransaction sqlTransaction, SqlHandler sqlHandler)
        {
            StatusInfo stat = SqlQuery.Insert<SqlTableTransaction>(sqlTransaction, sqlHandler);
            return stat.Status;
        }
        #endregion
    }
}
