/*
 * Maps SqlTrainingResult objects to TableTrainingResult and overrides both the select and the
 * clear-table statements. Reads join each result to its player in TablePlayer, so the filter can
 * test player columns, and BindRecord reads the five selected columns by position. Writes cover
 * IdPlayer, TypeTrainingResult, Value and RegisValue: GetValue fills all four in order, and
 * GetFieldValue fills only the set ones. GetClearTableQuery removes the results of players whose
 * team belongs to one world and league.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;
using Server.Sql.Filter;
using System;

namespace Server.Sql.Table
{
    public class SqlTableTrainingResult : SqlTable
    {
        public SqlTableTrainingResult()
        {
        }

        public SqlTableTrainingResult(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw(new NotImplementedException());
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw(new NotImplementedException());
        }

        public override string GetTableName()
        {
            return ("TableTrainingResult");
        }

        public override string GetField()
        {
            string strReturn = "";
            strReturn += "  IdPlayer";
            strReturn += ", TypeTrainingResult";
            strReturn += ", Value";
            strReturn += ", RegisValue";
            strReturn += " ";

            return (strReturn);
        }

        public override string GetTableField()
        {
            return (GetField());
        }

        /// <summary>
        /// The column list must stay in BindRecord's order: ID, IdPlayer, TypeTrainingResult,
        /// Value, RegisValue.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string strReturn = "";

            strReturn += " SELECT";

            strReturn += "  TableTrainingResult.ID,";
            strReturn += "  TableTrainingResult.IdPlayer";
            strReturn += ", TableTrainingResult.TypeTrainingResult";
            strReturn += ", TableTrainingResult.Value";
            strReturn += ", TableTrainingResult.RegisValue";

            strReturn += " FROM TableTrainingResult";

            // Only TablePlayer is joined, so the filter may use TablePlayer columns but not
            // TableTeam ones. The inner join also drops results whose player row is missing.
            strReturn += " JOIN TablePlayer ON (TablePlayer.ID = TableTrainingResult.IdPlayer)";


            strReturn += " WHERE " + sqlFilter.GetFilter() + " ";
            // GetOrderBy is used without a table prefix, so a column name present in both tables,
            // such as ID, needs its own prefix.
            strReturn += " ORDER BY " + sqlFilter.GetOrderBy() + " ";

            strReturn += " ;";

            return (strReturn);
        }

        /// <summary>
        /// Players are selected through their team. For example, idWorld 3 and a league with byte
        /// value 2 delete every row whose IdPlayer appears in the subquery filtered by
        /// "TableTeam.IdWorld = 3 AND TableTeam.TypeLeague = 2".
        /// </summary>
        protected override string GetClearTableQuery(UInt64 idWorld, TypeLeague typeLeague)
        {
            string strReturn;

            strReturn = "DELETE FROM " + GetTableName();
            strReturn += " WHERE TableTrainingResult.IdPlayer ";
            strReturn += " IN (SELECT TablePlayer.ID FROM TablePlayer, TableTeam ";
            strReturn += " WHERE TablePlayer.IdTeam = TableTeam.ID ";
            strReturn += " AND TableTeam.IdWorld = " + idWorld;
            strReturn += " AND TableTeam.TypeLeague = " + (byte)typeLeague + ")";
            strReturn += " ;";
            return (strReturn);
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlTrainingResult sqlTrainingResult = sqlObject as SqlTrainingResult;

            string strReturn = "";
            strReturn += " " + sqlTrainingResult.IdPlayer;
            // TypeTrainingResult must be set here, because casting a null enum to byte throws
            // InvalidOperationException.
            strReturn += ", " + (byte)sqlTrainingResult.TypeTrainingResult;
            // Invariant culture keeps a '.' decimal separator, so 0.75 stays 0.75 instead of
            // becoming 0,75, which would split into two values.
            strReturn += ", " + Convert.ToString(sqlTrainingResult.Value, System.Globalization.CultureInfo.InvariantCulture);
            strReturn += ", " + Convert.ToString(sqlTrainingResult.RegisValue, System.Globalization.CultureInfo.InvariantCulture);
            strReturn += " ";

            return (strReturn);
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTrainingResult sqlTrainingResult = sqlObject as SqlTrainingResult;

            string strReturn = "";

            // Each set field adds ", column = value" and unset fields are skipped, so an all-null
            // object yields just a space.
            if (sqlTrainingResult.IdPlayer.HasValue)
            {
                strReturn += ", IdPlayer = " + sqlTrainingResult.IdPlayer;
            }
            if (sqlTrainingResult.TypeTrainingResult.HasValue)
            {
                strReturn += ", TypeTrainingResult = " + (byte)sqlTrainingResult.TypeTrainingResult;
            }
            if (sqlTrainingResult.Value.HasValue)
            {
                strReturn += ", Value = " + Convert.ToString(sqlTrainingResult.Value, System.Globalization.CultureInfo.InvariantCulture);
            }

            if (sqlTrainingResult.RegisValue.HasValue)
            {
                strReturn += ", RegisValue = " + Convert.ToString(sqlTrainingResult.RegisValue, System.Globalization.CultureInfo.InvariantCulture);
            }
            strReturn += " ";

            return (strReturn);
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTrainingResult sqlTrainingResult = new SqlTrainingResult();

            int i = 0;
            sqlTrainingResult.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlTrainingResult.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            // The stored number reaches TypeTrainingResult through a byte conversion, so it must
            // fit 0-255.
            sqlTrainingResult.TypeTrainingResult = (TypeTrainingResult)Convert.ToByte(dbDataRecord[i++]);
            sqlTrainingResult.Value = Convert.ToSingle(dbDataRecord[i++]);
            sqlTrainingResult.RegisValue = Convert.ToSingle(dbDataRecord[i++]);

            return (sqlTrainingResult);
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTrainingResult();
        }
    }
}
