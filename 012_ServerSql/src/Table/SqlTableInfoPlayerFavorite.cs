/*
 * Reads and writes favourite players with the InfoPlayerOrder column layout; it changes only the
 * table name and the type of object built from each row.
 */
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps InfoPlayerFavorite, a team's favourite players, to SqlInfoPlayerFavorite. It has the
    /// columns of InfoPlayerOrder.
    /// </summary>
    public class SqlTableInfoPlayerFavorite : SqlTableInfoPlayerOrder
    {
        public SqlTableInfoPlayerFavorite() { }
        public SqlTableInfoPlayerFavorite(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "InfoPlayerFavorite"; }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // The base reads the row as an SqlInfoPlayerOrder. Its five properties are then copied
            // one by one into a new SqlInfoPlayerFavorite, so a property added to the base object
            // must be added to this copy as well.
            SqlInfoPlayerOrder order = (SqlInfoPlayerOrder)base.BindRecord(dbDataRecord);
            return new SqlInfoPlayerFavorite { Id = order.Id, IdTeam = order.IdTeam, IdPlayer = order.IdPlayer, IdPlayerType = order.IdPlayerType, Number = order.Number };
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryInfoPlayerFavorite(); }
    }
}
