/*
 * Maps SqlBudget objects to the TableBudget table, which holds per-team earnings, debts, wages and
 * bonuses for a world. GetField lists the twelve data columns in one fixed order. GetValue repeats
 * that order when building an insert value list, and BindRecord reads a record back in the same
 * order after a leading Id. GetFieldValue builds assignment clauses only for the fields that are
 * set. Adding or moving a column means changing all four methods in step.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;

    /// <summary>
    /// Table Budget.
    /// </summary>
    public class SqlTableBudget : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlTableBudget()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlTableBudget(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get Table Name.
        /// </summary>
        public override string GetTableName()
        {
            return "TableBudget";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            // This column order is the contract shared with GetValue and BindRecord. The Id column
            // is not listed here and is read separately by BindRecord.
            string query = "IdWorld ";
            query += ",IdTeam ";
            query += ",EarningsBase ";
            query += ",Debts ";
            query += ",PaidWagesTitular ";
            query += ",PaidWagesDevelopment ";
            query += ",SigningBonusPaid ";
            query += ",FiringBonusPaid ";
            query += ",EarningsDivision ";
            query += ",EarningsConference ";
            query += ",EarningsBloodBowl ";
            query += ",EarningsMatch ";

            return query;
        }

        /// <summary>
        /// Get Table Field.
        /// </summary>
        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Get Query Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetValue(SqlObject sqlObject)
        {
            // The as cast yields null for any other SqlObject type, so the next line would then
            // throw NullReferenceException; callers must pass a SqlBudget.
            SqlBudget sqlBudget = sqlObject as SqlBudget;

            // Values are joined as plain numbers in GetField order, so IdWorld 1, IdTeam 7 and
            // EarningsBase 500 start the list as '  1, 7, 500'. A field without a value adds
            // nothing between its commas, so every field should be set before this list is used.
            string query = "  " + sqlBudget.IdWorld;
            query += ", " + sqlBudget.IdTeam;
            query += ", " + sqlBudget.EarningsBase;
            query += ", " + sqlBudget.Debts;
            query += ", " + sqlBudget.PaidWagesTitular;
            query += ", " + sqlBudget.PaidWagesDevelopment;
            query += ", " + sqlBudget.SigningBonusPaid;
            query += ", " + sqlBudget.FiringBonusPaid;
            query += ", " + sqlBudget.EarningsDivision;
            query += ", " + sqlBudget.EarningsConference;
            query += ", " + sqlBudget.EarningsBloodBowl;
            query += ", " + sqlBudget.EarningsMatch;

            return query;
        }

        /// <summary>
        /// Get Query Field Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlBudget sqlBudget = sqlObject as SqlBudget;

            // Each clause starts with ', ', so the result is either empty, when no field is set,
            // or begins with a comma. Unset fields produce no clause at all; with only Debts =
            // -200 set, the result is ', Debts = -200'.
            string query = "";
            if (sqlBudget.IdWorld.HasValue == true)
                query += ", IdWorld = " + sqlBudget.IdWorld;
            if (sqlBudget.IdTeam.HasValue == true)
                query += ", IdTeam = " + sqlBudget.IdTeam;
            if (sqlBudget.EarningsBase.HasValue == true)
                query += ", EarningsBase = " + sqlBudget.EarningsBase;
            if (sqlBudget.Debts.HasValue == true)
                query += ", Debts = " + sqlBudget.Debts;
            if (sqlBudget.PaidWagesTitular.HasValue == true)
                query += ", PaidWagesTitular = " + sqlBudget.PaidWagesTitular;
            if (sqlBudget.PaidWagesDevelopment.HasValue == true)
                query += ", PaidWagesDevelopment = " + sqlBudget.PaidWagesDevelopment;
            if (sqlBudget.SigningBonusPaid.HasValue == true)
                query += ", SigningBonusPaid = " + sqlBudget.SigningBonusPaid;
            if (sqlBudget.FiringBonusPaid.HasValue == true)
                query += ", FiringBonusPaid = " + sqlBudget.FiringBonusPaid;
            if (sqlBudget.EarningsDivision.HasValue == true)
                query += ", EarningsDivision = " + sqlBudget.EarningsDivision;
            if (sqlBudget.EarningsConference.HasValue == true)
                query += ", EarningsConference = " + sqlBudget.EarningsConference;
            if (sqlBudget.EarningsBloodBowl.HasValue == true)
                query += ", EarningsBloodBowl = " + sqlBudget.EarningsBloodBowl;
            if (sqlBudget.EarningsMatch.HasValue == true)
                query += ", EarningsMatch = " + sqlBudget.EarningsMatch;

            return query;
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlBudget sqlBudget = new SqlBudget();

            int index = 0;
            // Thirteen columns are read by position: Id, then the twelve in GetField order. The
            // money columns go through Convert.ToInt32 and may be negative. The ids go through
            // Convert.ToUInt32 and throw OverflowException on a negative value, and a DBNull
            // column throws InvalidCastException.
            sqlBudget.Id = Convert.ToUInt32(dbDataRecord[index++]);
            sqlBudget.IdWorld = Convert.ToUInt32(dbDataRecord[index++]);
            sqlBudget.IdTeam = Convert.ToUInt32(dbDataRecord[index++]);
            sqlBudget.EarningsBase = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.Debts = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.PaidWagesTitular = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.PaidWagesDevelopment = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.SigningBonusPaid = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.FiringBonusPaid = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.EarningsDivision = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.EarningsConference = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.EarningsBloodBowl = Convert.ToInt32(dbDataRecord[index++]);
            sqlBudget.EarningsMatch = Convert.ToInt32(dbDataRecord[index++]);

            return sqlBudget;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryBudget();
        }
    }
}
