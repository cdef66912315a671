/*
 * Maps rows of the Formulas table, an id and a formula string, to SqlFormula objects and builds
 * the SQL text fragments used to write them.
 */
using System;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Data.Common;

namespace SimulationServer.Sql
{
    public class SqlFormula : SqlObject
    {
        public string Formula;
    }

    public class SqlTableFormula : SqlTable
    {
        public SqlTableFormula()
        {
        }

        public SqlTableFormula(Server.Sql.SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Formulas";
        }

        public override string GetField()
        {
            return " FORMULA ";
        }

        public override string GetTableField()
        {
            return GetField();
        }

        private static string Escape(string text)
        {
            // Doubles each double quote so the text can sit inside a double-quoted SQL literal;
            // null stays null, and string concatenation then yields an empty literal.
            return text == null ? null : text.Replace("\"", "\"\"");
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlFormula sqlFormula = sqlObject as SqlFormula;
            string value = " \"" + Escape(sqlFormula.Formula) + "\" ";
            return value;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlFormula sqlFormula = sqlObject as SqlFormula;
            // When Formula is set, the ID clause is replaced rather than extended, so the fragment
            // names only the formula.
            string fieldValue = " ID = " + sqlFormula.Id + " ";
            if (sqlFormula.Formula != null)
            {
                fieldValue = "  FORMULA = \"" + Escape(sqlFormula.Formula) + "\" ";
            }

            return fieldValue;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 0 is read as Int32 then widened to UInt64, so a negative id throws
            // OverflowException; a NULL formula column throws InvalidCastException on the string
            // cast.
            SqlFormula formula = new SqlFormula
            {
                Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[0])),
                Formula = (string)dbDataRecord[1]
            };
            return formula;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionary<SqlFormula>();
        }
    }
}
