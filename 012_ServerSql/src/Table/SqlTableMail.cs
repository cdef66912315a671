/*
 * Writes a mail's date, sender team, subject and body as SQL values and reads them back into
 * SqlMail. Text goes between double quotes, with its own double quotes doubled by EscapeText. The
 * date is formatted with SqlConstant.DATETIME_FORMAT and placed inside single quotes.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TableMail, one row a mail, to SqlMail. Its recipients are the TableMailRecipient rows.
    /// </summary>
    public class SqlTableMail : SqlTable
    {
        public SqlTableMail() { }
        public SqlTableMail(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }

        public override string GetTableName() { return "TableMail"; }
        public override string GetField() { return "  Date, IdFromTeam, Subject, Mail "; }

        public override string GetTableField()
        {
            // Qualified with TableMail, unlike GetField, so the select stays unambiguous when
            // another table is in the query.
            return "  TableMail.Date, TableMail.IdFromTeam, TableMail.Subject, TableMail.Mail ";
        }

        /// <summary>Escape the double quotes of a text put between double quotes</summary>
        private static string EscapeText(string text)
        {
            // For example, Say "hi" becomes Say ""hi"", which reads back as the original text
            // inside double quotes. Null stays null here and is then written as an empty quoted
            // string, since C# concatenation treats null as empty.
            return text == null ? null : text.Replace("\"", "\"\"");
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlMail sqlMail = (SqlMail)sqlObject;
            // Date must be set, since .Value throws InvalidOperationException on null.
            string s = "  '" + sqlMail.Date.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            s += ", " + sqlMail.IdFromTeam;
            s += ", \"" + EscapeText(sqlMail.Subject) + "\"";
            s += ", \"" + EscapeText(sqlMail.Mail) + "\" ";
            return s;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlMail sqlMail = new SqlMail();
            int i = 0;
            sqlMail.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlMail.Date = Convert.ToDateTime(dbDataRecord[i++]);
            sqlMail.IdFromTeam = Convert.ToUInt64(dbDataRecord[i++]);
            // The as cast gives null for a DBNull column instead of throwing.
            sqlMail.Subject = dbDataRecord[i++] as string;
            sqlMail.Mail = dbDataRecord[i++] as string;
            return sqlMail;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryMail(); }
    }
}
