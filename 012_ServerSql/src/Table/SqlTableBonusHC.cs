/*
 * Maps bonus objects to and from the TypeBonusHC table. GetField fixes the column order, and
 * GetValue renders one object's values in that same order. GetFieldValue renders only the fields
 * that are set, as assignment fragments. BindRecord rebuilds an object from a row read by position
 * and expects an Id column ahead of the three listed ones. GetDictionary supplies the matching
 * dictionary type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    #region CODE DE L'OBJET
    public class SqlTableBonusHC : SqlTable
    {
        public SqlTableBonusHC() : base() { }
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }
        public SqlTableBonusHC(SqlHandler sqlHandler)
            : this()
        {
            this.SetSqlHandler(sqlHandler);
        }

        #region Getter/Setter
        #endregion

        public override string GetTableName()
        {
            return "TypeBonusHC";
        }

        public override string GetField()
        {
            string sqlQuery = "  CONSTANT";
            sqlQuery += ", VALUE";
            sqlQuery += ", IdTypeBonusGM";
            // The trailing space keeps the column list from running into whatever SQL text is
            // appended after it.
            sqlQuery += " ";
            return sqlQuery;
        }

        public override string GetTableField()
        {
            string sqlQuery = GetField();
            return sqlQuery;
        }

        /// <summary>
        /// Constant is added as a quoted string, in the same order as GetField.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlBonusHC sqlBonusHC = (SqlBonusHC) sqlObject;

            // Single quotes are doubled so a quote inside Constant cannot close the literal; for
            // example, O'Neil is written as 'O''Neil'. A null Constant throws here, whereas
            // GetFieldValue simply skips it.
            string sqlQuery = "  '" + sqlBonusHC.Constant.Replace("'", "''") + "'";
            sqlQuery += ", " + sqlBonusHC.Value;
            sqlQuery += ", " + sqlBonusHC.IdTypeBonusGM;

            sqlQuery += " ";
            return sqlQuery;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlBonusHC sqlBonusHC = (SqlBonusHC) sqlObject;

            // Every set field adds a fragment that starts with a comma, so setting only Value to 5
            // yields ", VALUE    = 5 " and setting nothing yields " ".
            string sqlQuery = "";
            if (sqlBonusHC.Constant != null)
            {
                sqlQuery += ", CONSTANT  = '" + sqlBonusHC.Constant.Replace("'", "''") + "'";
            }
            if (sqlBonusHC.Value.HasValue)
            {
                sqlQuery += ", VALUE    = " + sqlBonusHC.Value;
            }
            if (sqlBonusHC.IdTypeBonusGM.HasValue)
            {
                sqlQuery += ", IdTypeBonusGM    = " + sqlBonusHC.IdTypeBonusGM;
            }

            sqlQuery += " ";
            return sqlQuery;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlObject = new SqlBonusHC();
            int iField = 0;

            // Position 0 is the Id, followed by the columns in GetField order; Convert.ToByte
            // throws OverflowException for any value above 255.
            sqlObject.Id = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.Constant = (string) dbDataRecord[iField++];
            sqlObject.Value = Convert.ToByte(dbDataRecord[iField++]);
            sqlObject.IdTypeBonusGM = Convert.ToByte(dbDataRecord[iField++]);

            return sqlObject;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryBonusHC();
        }
    }
    #endregion
}
