/*
 * Converts mail recipient objects to and from rows of TableMailRecipient. GetField and GetValue
 * give matching column and value lists for inserts, and GetFieldValue gives assignments for only
 * the fields that are set. BindRecord reads a row back by position, with the Id first.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Filter;
    using Server.Sql.Object;



    public class SqlTableMailRecipient : SqlTable
    {
        #region Constructor
        public SqlTableMailRecipient()
            : base()
        {
        }

        public SqlTableMailRecipient(SqlHandler sqlHandler) :base()
        {
            this.SetSqlHandler(sqlHandler);
        }
        #endregion Constructor

        #region SqlTable

        public override string GetTableName()
        {
            return "TableMailRecipient";
        }

        public override string GetField()
        {
            string strField = " IdMail ";
            strField += ", IdToTeam ";
            strField += ", Recept ";
            return strField;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // Callers must pass a SqlMailRecipient: with any other type the as cast yields null
            // and the next line throws NullReferenceException.
            SqlMailRecipient sqlMailRecipient = sqlObject as SqlMailRecipient;
            String strValues = " " + sqlMailRecipient.IdMail;
            strValues += ", " + sqlMailRecipient.IdToTeam;
            // The flag is stored as an integer: true becomes 1 and false becomes 0.
            strValues += ", " + Convert.ToInt32(sqlMailRecipient.Recept);
            return strValues;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlMailRecipient sqlMailRecipient = sqlObject as SqlMailRecipient;
            String strFieldValues = "";
            // Only set fields are written, each led by a comma, and no trailing space is appended;
            // an object with only Recept true yields ", Recept= 1".
            if (sqlMailRecipient.IdMail != null)
            {
                strFieldValues += ", IdMail = " + sqlMailRecipient.IdMail;
            }
            if (sqlMailRecipient.IdToTeam != null)
            {
                strFieldValues += ", IdToTeam= " + sqlMailRecipient.IdToTeam;
            }
            if (sqlMailRecipient.Recept != null)
            {
                strFieldValues += ", Recept= " + Convert.ToInt32(sqlMailRecipient.Recept);
            }
            return strFieldValues;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlMailRecipient sqlMailRecipient = new SqlMailRecipient();
            int index = 0;
            sqlMailRecipient.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlMailRecipient.IdMail = Convert.ToUInt64(dbDataRecord[index++]);
            sqlMailRecipient.IdToTeam = Convert.ToUInt64(dbDataRecord[index++]);
            // Convert.ToBoolean maps a nonzero numeric column to true and zero to false, mirroring
            // the 1 or 0 written on insert and update.
            sqlMailRecipient.Recept = Convert.ToBoolean(dbDataRecord[index++]);
            return sqlMailRecipient;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryMailRecipient();
        }

        #endregion SqlTable
    }
}
