using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TablePurchasePrice, the price in cyans of each purchase, to SqlPurchasePrice. The row
    /// ID is the TypePurchase value. Read only.
    /// </summary>
    public class SqlTablePurchasePrice : SqlTable
    {
        public SqlTablePurchasePrice() { }
        public SqlTablePurchasePrice(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TablePurchasePrice"; }
        public override string GetTableField() { return "  Price "; }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlPurchasePrice sqlPurchasePrice = new SqlPurchasePrice();
            sqlPurchasePrice.Id = Convert.ToUInt64(dbDataRecord[0]);
            sqlPurchasePrice.Price = Convert.ToUInt32(dbDataRecord[1]);
            return sqlPurchasePrice;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryPurchasePrice(); }
    }
}
