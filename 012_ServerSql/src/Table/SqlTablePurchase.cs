/*
 * Persists purchases in TablePurchase. Inserts and updates write five columns, all as quoted
 * literals. BindRecord reads them back after the Id in the same order. Deletion goes through a
 * subquery that picks purchases by character instead of applying the filter to the rows directly.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;
    using Server.Sql.Filter;


    public class SqlTablePurchase : SqlTable
    {
        #region Constructor
        public SqlTablePurchase()
            : base()
        {
        }

        public SqlTablePurchase(SqlHandler sqlHandler)
            : base()
        {
            this.SetSqlHandler(sqlHandler);
        }
        #endregion Constructor

        #region SqlTable

        public override string GetTableName()
        {
            return "TablePurchase";
        }

        public override string GetField()
        {
            string strField = "  IdAccount";
            strField += ", IdCharacter";
            strField += ", TypePurchase";
            strField += ", ExpirationSeason";
            strField += ", ExpirationDay";
            strField += " ";
            return strField;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetDeleteQuery(SqlFilter sqlFilter)
        {
            string strDelete = "";
            // Rows are removed by IdCharacter, so every purchase of a matched character is
            // deleted, not only the row the filter matched.
            strDelete += " DELETE FROM " + this.GetTableName() + " ";
            strDelete += " WHERE IdCharacter IN (SELECT IdCharacter ";
            // élimination des achats des joueurs appartenant à une équipe
            strDelete += " FROM TableManager, TablePurchase, TableTeam ";
            // The filter is appended inside the subquery, so it can reference columns of
            // TableManager, TablePurchase and TableTeam. A purchase is selected only when its
            // IdCharacter matches a manager whose team row exists.
            strDelete += " WHERE TableManager.ID = TablePurchase.IdCharacter AND TableTeam.ID = TableManager.IdTeam ";
            strDelete += " AND " + sqlFilter.GetFilter() + ") ";
            return strDelete;
        }


        protected override string GetValue(SqlObject sqlObject)
        {
            SqlPurchase sqlPurchase = (SqlPurchase)sqlObject;
            // Every value is wrapped in quotes, numbers included; the two enums are cast to byte
            // so their numeric code is written, for example '2' and not the member name.
            String strValues = "  '" + sqlPurchase.IdAccount + "'";
            strValues += ", '" + sqlPurchase.IdCharacter + "'";
            strValues += ", '" + (byte)sqlPurchase.TypePurchase + "'";
            strValues += ", '" + sqlPurchase.ExpirationSeason + "'";
            strValues += ", '" + (byte)sqlPurchase.ExpirationDay + "'";
            strValues += " ";
            return strValues;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlPurchase sqlPurchase = (SqlPurchase)sqlObject;
            String strFieldValues = "";
            // All five assignments are written whether or not a field is set, so an update
            // overwrites every column with the object's current values.
            strFieldValues += ", IdAccount = '" + sqlPurchase.IdAccount + "'";
            strFieldValues += ", IdCharacter = '" + sqlPurchase.IdCharacter + "'";
            strFieldValues += ", TypePurchase = '" + (byte)sqlPurchase.TypePurchase + "'";
            strFieldValues += ", ExpirationSeason = '" + sqlPurchase.ExpirationSeason + "'";
            strFieldValues += ", ExpirationDay = '" + (byte)sqlPurchase.ExpirationDay + "'";
            strFieldValues += " ";
            return strFieldValues;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column positions must follow GetField, with the Id at index 0; the byte columns are
            // cast back into the TypePurchase and TypeDay enums.
            return new SqlPurchase()
            {
                Id = Convert.ToUInt64(dbDataRecord[0]),
                IdAccount = Convert.ToUInt32(dbDataRecord[1]),
                IdCharacter = Convert.ToUInt32(dbDataRecord[2]),
                TypePurchase = (TypePurchase)Convert.ToByte(dbDataRecord[3]),
                ExpirationSeason = Convert.ToUInt16(dbDataRecord[4]),
                ExpirationDay = (TypeDay)Convert.ToByte(dbDataRecord[5])
            };
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPurchase();
        }
        #endregion SqlTable
    }
}
