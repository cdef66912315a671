/*
 * Maps SqlWorldAddress objects, four server and database text values plus two app server ids, to
 * TableWorldAddress. Text values pass through EscapeQuote before being placed in single quotes,
 * for both insert (GetValue) and update (GetFieldValue). BindRecord reads the row id followed by
 * the six columns in GetField order.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableWorldAddress : SqlTable
    {
        public SqlTableWorldAddress()
        {
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public SqlTableWorldAddress(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableWorldAddress";
        }

        public override string GetField()
        {
            string sqlRequest = " ";
            sqlRequest += "  ServerRead ";
            sqlRequest += ", ServerWrite ";
            sqlRequest += ", DatabaseRead ";
            sqlRequest += ", DatabaseWrite ";
            sqlRequest += ", IdAppServer ";
            sqlRequest += ", IdAppServerOrigin ";
            sqlRequest += " ";

            return sqlRequest;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Doubles each single quote so the value stays one SQL string literal; for example, it's
        /// becomes it''s. Null stays null, and concatenating null adds nothing, so that column
        /// receives ''.
        /// </summary>
        private static string EscapeQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlWorldAddress oSqlAppAddress = (SqlWorldAddress)sqlObject;
            string sqlRequest = "  ";
            sqlRequest += "   '" + EscapeQuote(oSqlAppAddress.ServerRead) + "' ";
            sqlRequest += ",  '" + EscapeQuote(oSqlAppAddress.ServerWrite) + "' ";
            sqlRequest += ",  '" + EscapeQuote(oSqlAppAddress.DatabaseRead) + "' ";
            sqlRequest += ",  '" + EscapeQuote(oSqlAppAddress.DatabaseWrite) + "' ";
            // The two app server ids go in unquoted here, while GetFieldValue writes them inside
            // quotes.
            sqlRequest += ",  " + oSqlAppAddress.IdAppServer + " ";
            sqlRequest += ",  " + oSqlAppAddress.IdAppServerOrigin + " ";
            sqlRequest += " ";

            return sqlRequest;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlWorldAddress oSqlAppAddress = (SqlWorldAddress)sqlObject;
            string sqlRequest = "";
            // Every column is always assigned, with no null checks, so an update writes all six.
            // The list starts with a comma and ends with a space.
            sqlRequest += ", ServerRead = '" + EscapeQuote(oSqlAppAddress.ServerRead) + "' ";
            sqlRequest += ", ServerWrite = '" + EscapeQuote(oSqlAppAddress.ServerWrite) + "' ";
            sqlRequest += ", DatabaseRead = '" + EscapeQuote(oSqlAppAddress.DatabaseRead) + "' ";
            sqlRequest += ", DatabaseWrite = '" + EscapeQuote(oSqlAppAddress.DatabaseWrite) + "' ";
            sqlRequest += ", IdAppServer = '" + oSqlAppAddress.IdAppServer + "' ";
            sqlRequest += ", IdAppServerOrigin = '" + oSqlAppAddress.IdAppServerOrigin +
                          "' ";
            sqlRequest += " ";

            return sqlRequest;
        }


        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlWorldAddress sqlAppAddress = new SqlWorldAddress();
            int i = 0;
            sqlAppAddress.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // Text columns are cast directly to String, and the two ids are converted to 32-bit
            // unsigned values, in GetField order after the row id at column 0.
            sqlAppAddress.ServerRead = (String)dbDataRecord[i++];
            sqlAppAddress.ServerWrite = (String)dbDataRecord[i++];
            sqlAppAddress.DatabaseRead = (String)dbDataRecord[i++];
            sqlAppAddress.DatabaseWrite = (String)dbDataRecord[i++];
            sqlAppAddress.IdAppServer = Convert.ToUInt32(dbDataRecord[i++]);
            sqlAppAddress.IdAppServerOrigin = Convert.ToUInt32(dbDataRecord[i++]);

            return sqlAppAddress;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryWorldAddress();
        }
    }
}
