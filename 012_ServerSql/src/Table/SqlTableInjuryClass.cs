/*
 * Reads injury classes keyed by injury type. Each TypeInjury row is joined to its TableInjuryClass
 * row and bound into an object whose Id is the injury type and whose Class is the class id.
 * BindRecord depends on the column order written by GetSelectQuery.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;
         
    using Server.Sql.Object;
    using Server.Sql.Filter;
    
    public class SqlTableInjuryClass : SqlTable
    {
        #region Constructor
        public SqlTableInjuryClass()
            : base()
        {
        }

        public SqlTableInjuryClass(SqlHandler sqlHandler) : base()
        {
            this.SetSqlHandler(sqlHandler);
        }
        #endregion Constructor

        #region SqlTable

        public override string GetTableName()
        {
            return "TableInjuryClass";
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {

            // Both tables have an ID column, so a filter that refers to one must qualify it with
            // its table name.
            string strSelect = "SELECT TypeInjury.ID ,TableInjuryClass.ID ,TableInjuryClass.DurationLevel1 ,TableInjuryClass.DurationLevel2 ,TableInjuryClass.MalusLevel1 ,TableInjuryClass.MalusLevel2 FROM  TypeInjury JOIN  TableInjuryClass ON TableInjuryClass.ID = TypeInjury.IdInjuryClass WHERE " + sqlFilter.GetFilter();

            // Rows come back in ascending injury-type id.
            strSelect += " ORDER BY TypeInjury.ID";

            strSelect += " ;";
            return strSelect;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInjuryClass sqlInjuryClass = new SqlInjuryClass();
            int index = 0;
            // Index 0 is TypeInjury.ID and index 1 is TableInjuryClass.ID; Convert.ToByte throws
            // OverflowException if either exceeds 255.
            sqlInjuryClass.Id = Convert.ToByte(dbDataRecord[index++]);
            sqlInjuryClass.Class = Convert.ToByte(dbDataRecord[index++]);
            sqlInjuryClass.DurationLevel1 = Convert.ToByte(dbDataRecord[index++]);
            sqlInjuryClass.DurationLevel2 = Convert.ToByte(dbDataRecord[index++]);
            sqlInjuryClass.MalusLevel1 = Convert.ToByte(dbDataRecord[index++]);
            sqlInjuryClass.MalusLevel2 = Convert.ToByte(dbDataRecord[index++]);
            
            return sqlInjuryClass;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInjuryClass();
        }
        #endregion SqlTable
    }
}
