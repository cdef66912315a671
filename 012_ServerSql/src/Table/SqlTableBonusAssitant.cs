/*
 * Maps bonus-assistant objects to the TypeBonusAssitant table by turning them into SQL text and
 * back. GetField names the three writable columns, and GetValue renders an insert value list in
 * that same order. GetFieldValue renders assignments for only the fields that are set. BindRecord
 * rebuilds an object from a row whose first column is the Id, followed by the same three columns.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Filter;
    using Server.Sql.Object;


    public class SqlTableBonusAssitant : SqlTable
    {
        #region Constructor
        public SqlTableBonusAssitant()
            : base()
        {
        }


        #endregion Constructor

        public SqlTableBonusAssitant(SqlHandler sqlHandler) : base()
        {
            // Unlike the parameterless constructor, this one also attaches the handler that runs
            // this table's queries.
            this.SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TypeBonusAssitant";
        }

        public override string GetField()
        {
            string strField = "  CONSTANT";
            strField += ", VALUE";
            strField += ", IdTypeBonusHC";
            strField += " ";
            return strField;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Constant is written as a quoted string literal, matching how BindRecord reads it as a
        /// string.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlBonusAssitant sqlBonusAssitant = (SqlBonusAssitant)sqlObject;
            // Single quotes are doubled so the text stays inside the literal: a Constant of it's
            // is written as 'it''s'.
            String strValues = "  '" + sqlBonusAssitant.Constant.Replace("'", "''") + "'";
            strValues += ", " + sqlBonusAssitant.Value;
            strValues += ", " + sqlBonusAssitant.IdTypeBonusHC;
            strValues += " ";
            return strValues;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlBonusAssitant sqlBonusAssitant = (SqlBonusAssitant)sqlObject;
            String strFieldValues = "";
            // Each assignment begins with a comma, so the result starts with ", " whenever any
            // field is set; with nothing set it is just a single space.
            if (sqlBonusAssitant.Constant != null)
            {
                strFieldValues += ", CONSTANT  = '" + sqlBonusAssitant.Constant.Replace("'", "''") + "'";
            }
            if (sqlBonusAssitant.Value != null)
            {
                strFieldValues += ", VALUE    = " + sqlBonusAssitant.Value;
            }
            if (sqlBonusAssitant.IdTypeBonusHC != null)
            {
                strFieldValues += ", IdTypeBonusHC    = " + sqlBonusAssitant.IdTypeBonusHC;
            }
            strFieldValues += " ";
            return strFieldValues;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Columns are read by position, so the row must hold Id, CONSTANT, VALUE and
            // IdTypeBonusHC in that order.
            return new SqlBonusAssitant()
            {
                Id = Convert.ToByte(dbDataRecord[0]),
                Constant = (String)dbDataRecord[1],
                Value = Convert.ToByte(dbDataRecord[2]),
                IdTypeBonusHC = Convert.ToByte(dbDataRecord[3]),
            };
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryBonusAssitant();
        }
    }
}
