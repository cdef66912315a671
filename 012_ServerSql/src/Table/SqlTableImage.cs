/*
 * Maps image objects to TableImage, whose only written column is the Data blob. The class supplies
 * the column list, the insert and update value text, and the conversion of a read row back into an
 * image object.
 */
namespace Server.Sql.Table {
    using System;
    using System.Data.Common;
    
    
    public class SqlTableImage : SqlTable {
        public SqlTableImage() : base() {}
        public SqlTableImage(SqlHandler sqlHandler) {
            SetSqlHandler(sqlHandler);
        }
        /// <summary>Get Name</summary>
        public override string GetTableName() {
            return "TableImage";
        }
        /// <summary>Get the Field</summary>
        public override string GetField() {
            string Query = "  Data";//blob
            Query += " ";
            return Query;
        }
        /// <summary> Get the Table Name & The Field</summary>
        public override string GetTableField() {
            return GetField();
        }
        /// <summary>Get Value of fields : Use with the update action</summary>
        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlImage Image = (Server.Sql.Object.SqlImage)sqlObject;
            // The bytes go into an x'...' blob literal, and GetValue must list values in the same
            // order as GetField, which here is just Data.
            string Value = "  x'" + SqlTool.ByteArrayToString(Image.Data) + "'";
            Value += " ";
            return Value;
        }
        /// <summary>Update the object based on the condition</summary>
        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlImage Image = (Server.Sql.Object.SqlImage)sqlObject;
            string Fv = "";
            // Like the update pairs of the other tables, this text begins with a comma before Data
            // = x'...'.
            Fv = ",  Data = x'" + SqlTool.ByteArrayToString(Image.Data) + "'";
            Fv += " ";
            return Fv;
        }
        /// <summary>Convert Record _ Object</summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            // Expects column 0 to be the ID and column 1 the raw bytes; a NULL blob would fail the
            // byte[] cast.
            return new Server.Sql.Object.SqlImage {
                Id = Convert.ToUInt32(dbDataRecord[0]), 
                Data = (byte[])dbDataRecord[1]
            };
        }
        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryImage();
        }
    }
}
