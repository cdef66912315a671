/*
 * Maps news items to TableNews. Reads use a custom SELECT that left-joins TablePlayer to add the
 * player's Fame, and BindRecord reads each row back by column position in that same order. Writes
 * use the seven columns of GetField, with GetValue building a full value list and GetFieldValue
 * building pairs only for the fields that are set. Data text is written between double quotes
 * after EscapeText doubles any quote inside it.
 */
namespace Server.Sql.Table {
    using System;
    using System.Data.Common;
    public class SqlTableNews : SqlTable {
        public SqlTableNews() : base() {}
        public SqlTableNews(SqlHandler sqlHandler) {
            SetSqlHandler(sqlHandler);
        }
        /// <summary>Get Name</summary>
        public override string GetTableName() {
            return "TableNews";
        }
        /// <summary>Table TableNews & TablePlayer</summary>
        protected override string GetSelectQuery(Server.Sql.Filter.SqlFilter sqlFilter) {
            string Query = "SELECT ";
            Query += "  TableNews.ID ";
            Query += ", TableNews.TypeNews ";
            Query += ", TableNews.TypeLeague ";
            Query += ", TableNews.IdWorld ";
            Query += ", TableNews.IdPlayer ";
            Query += ", TableNews.IdTeam ";
            Query += ", TableNews.Week ";
            Query += ", TableNews.Data ";
            Query += ", TablePlayer.Fame ";
            Query += " FROM " + GetTableName();
            // The LEFT JOIN keeps news that has no player or no matching player, and Fame then
            // comes back NULL.
            Query += " LEFT JOIN TablePlayer ON (TablePlayer.ID = TableNews.IdPlayer)";
            Query += " WHERE " + sqlFilter.GetFilter() + " ";
            // The column order here must match BindRecord, which reads by position: ID, then the
            // seven GetField columns, then Fame.
            Query += " ORDER BY " + sqlFilter.GetOrderBy() + " ";
            Query += " ;";
            return Query;
        }
        /// <summary>Get the Field</summary>
        public override string GetField() {
            string Query = "  TypeNews ";// uint(8)
            Query += ", TypeLeague ";// uint(8)
            Query += ", IdWorld ";
            Query += ", IdPlayer ";
            Query += ", IdTeam ";
            Query += ", Week ";// uint(8)
            Query += ", Data ";// String(254)
            return Query;
        }
        /// <summary> Get the Table Name & The Field</summary>
        public override string GetTableField() {
            return GetField();
        }
        /// <summary>Escape the double quotes of a text put between double quotes</summary>
        private static string EscapeText(string text) {
            // Doubling lets a quote survive inside a double-quoted literal, so say "hi" becomes
            // say ""hi""; null stays null and is then written as an empty string.
            return text == null ? null : text.Replace("\"", "\"\"");
        }
        /// <summary>Get Value of fields : Use with the update action</summary>
        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlNews News = sqlObject as Server.Sql.Object.SqlNews;
            // TypeNews, TypeLeague and Week must be set, since .Value throws on null; a missing
            // IdPlayer is written as NULL.
            string Value = "  " + (byte)News.TypeNews.Value;
            Value += ", " + (byte)News.TypeLeague.Value;
            Value += ", " + News.IdWorld;
            Value += ", " + (News.IdPlayer.HasValue ? News.IdPlayer.Value.ToString() : "NULL");
            Value += ", " + News.IdTeam;
            Value += ", " + (byte)News.Week.Value;
            Value += ", \"" + EscapeText(News.Data) + "\" ";
            return Value;
        }
        /// <summary>Update the object based on the condition</summary>
        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            // Only fields that hold a value produce a ", Column = value" pair, so unset fields
            // keep their stored values and IdPlayer cannot be cleared to NULL this way.
            Server.Sql.Object.SqlNews News = sqlObject as Server.Sql.Object.SqlNews;
            string Fv = "";
            if (News.TypeNews.HasValue) {
                Fv += ", TypeNews = " + (byte)News.TypeNews.Value;
            }
            if (News.TypeLeague.HasValue) {
                Fv += ", TypeLeague = " + (byte)News.TypeLeague.Value;
            }
            if (News.IdWorld.HasValue) {
                Fv += ", IdWorld = " + News.IdWorld.Value;
            }
            if (News.IdPlayer.HasValue) {
                Fv += ", IdPlayer = " + News.IdPlayer.Value;
            }
            if (News.IdTeam.HasValue) {
                Fv += ", IdTeam = " + (uint)News.IdTeam.Value;
            }
            if (News.Week.HasValue) {
                Fv += ", Week = " + (byte)News.Week.Value;
            }
            if (News.Data != null) {
                Fv += ", Data = \"" + EscapeText(News.Data) + "\"";
            }
            return Fv;
        }
        /// <summary>Convert Record _ Object</summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            Server.Sql.Object.SqlNews News = new Server.Sql.Object.SqlNews();
            int NumCol = 0;
            News.Id = Convert.ToUInt64(dbDataRecord[NumCol++]);
            News.TypeNews = (TypeNews)Convert.ToByte(dbDataRecord[NumCol++]);
            News.TypeLeague = (TypeLeague)Convert.ToByte(dbDataRecord[NumCol++]);
            News.IdWorld = Convert.ToUInt32(dbDataRecord[NumCol++]);
            // IsDBNull advances NumCol first, so the value is read back at NumCol - 1; for
            // example, IdPlayer is checked at index 4 and read from index 4 while NumCol becomes
            // 5.
            if (!dbDataRecord.IsDBNull(NumCol++)) {
                News.IdPlayer = Convert.ToUInt64(dbDataRecord[NumCol - 1]);
            }
            News.IdTeam = Convert.ToUInt32(dbDataRecord[NumCol++]);
            News.Week = (TypeDay)Convert.ToByte(dbDataRecord[NumCol++]);
            // Data must be non-null in the row, because the cast to String fails on DBNull.
            News.Data = (String)dbDataRecord[NumCol++];

            // Fame is column 8, from the left join, and stays unset when no player matched.
            if (!dbDataRecord.IsDBNull(NumCol++)) {
                News.Fame = Convert.ToUInt16(dbDataRecord[NumCol - 1]);
            }
            return News;
        }
        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryNews();
        }
    }
}
