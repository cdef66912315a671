/*
 * Maps price entries to TablePrices with four columns: payment type, Cyans amount, euro price and
 * US dollar price. The insert value list, the update pairs and the positional reads in BindRecord
 * all follow the GetField order, with the ID placed before them when reading.
 */
namespace Server.Sql.Table {
    using System;
    using System.Data.Common;
    public class SqlTablePrices : SqlTable {
        public SqlTablePrices() : base() {}
        public SqlTablePrices(SqlHandler sqlHandler) {
            SetSqlHandler(sqlHandler);
        }
        /// <summary>Get Name</summary>
        public override string GetTableName() {
            return "TablePrices";
        }
        /// <summary>Get the Field</summary>
        public override string GetField() {
            string Query = "  TypePayment";// uint(10)
            Query += ", Cyans";// uint(10)
            Query += ", EuroPrice";// float
            Query += ", USD_Price";// float
            Query += " ";
            return Query;
        }
        /// <summary> Get the Table Name & The Field</summary>
        public override string GetTableField() {
            return GetField();
        }
        /// <summary>Get Value of fields : Use with the update action</summary>
        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlPrice Price = (Server.Sql.Object.SqlPrice)sqlObject;
            // Each value, numbers included, is placed in single quotes. The floats are turned into
            // text with the current culture's default formatting, so the decimal separator written
            // into the SQL follows that culture.
            string Value = "  '" + Price.TypePayment + "'";
            Value += ", '" + Price.Cyans + "'";
            Value += ", '" + Price.EuroPrice + "'";
            Value += ", '" + Price.USD_Price + "'";
            Value += " ";
            return Value;
        }
        /// <summary>Update the object based on the condition</summary>
        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlPrice Price = (Server.Sql.Object.SqlPrice)sqlObject;
            string Fv = "";
            // Unlike the tables that skip unset fields, this one rewrites all four columns on
            // every update.
            Fv += ", TypePayment = '" + Price.TypePayment + "'";
            Fv += ", Cyans = '" + Price.Cyans + "'";
            Fv += ", EuroPrice = '" + Price.EuroPrice + "'";
            Fv += ", USD_Price = '" + Price.USD_Price + "'";
            Fv += " ";
            return Fv;
        }
        /// <summary>Convert Record _ Object</summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            // Column 0 is the ID and columns 1 to 4 follow GetField; Convert fails on a DBNull in
            // any of them.
            return new Server.Sql.Object.SqlPrice {
                Id = Convert.ToUInt64(dbDataRecord[0]), 
                TypePayment = Convert.ToUInt32(dbDataRecord[1]), 
                Cyans = Convert.ToUInt32(dbDataRecord[2]), 
                EuroPrice = Convert.ToSingle(dbDataRecord[3]), 
                USD_Price = Convert.ToSingle(dbDataRecord[4])
            };
        }
        /// <summary>
        /// Returns a new SqlDictionaryPrice on each call.
        /// </summary>
        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryPrice();
        }
    }
}
