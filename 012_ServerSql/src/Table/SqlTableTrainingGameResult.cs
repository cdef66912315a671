/*
 * Maps SqlTrainingGameResult objects, each a player's Value and RegisValue for one game, to
 * TableTrainingGameResult. Writes use the four columns of GetField through GetValue and
 * GetFieldValue. GetSelectQuery replaces the select with one that also returns the player's Name
 * and Surname and the game's name, which BindRecord reads as three extra trailing columns.
 * GetClearTableQuery removes the results of every player on a team in one world and league.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;
    using Server.Sql.Filter;

    /// <summary>
    /// Table TrainingGameResult.
    /// </summary>
    public class SqlTableTrainingGameResult : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlTableTrainingGameResult()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlTableTrainingGameResult(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get Table Name.
        /// </summary>
        public override string GetTableName()
        {
            return "TableTrainingGameResult";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            string query = "  IdPlayer";
            query += ", IdGame";
            query += ", Value";
            query += ", RegisValue";
            query += " ";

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
        /// Get Select Query.
        /// </summary>
        /// <param name="sqlFilter"></param>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // The three tables appear in FROM without a join condition, so the filter text from
            // sqlFilter has to relate them; otherwise every combination of rows is returned. The
            // selected column order is the one BindRecord reads.
            string query = "";
            query += " SELECT";
            query += "  TableTrainingGameResult.ID";
            query += ", TableTrainingGameResult.IdPlayer";
            query += ", TableTrainingGameResult.IdGame";
            query += ", TableTrainingGameResult.Value";
            query += ", TableTrainingGameResult.RegisValue";
            query += ", TablePlayer.Name";
            query += ", TablePlayer.Surname";
            query += ", Game.Name";
            query += " FROM TableTrainingGameResult, TablePlayer, Game";
            query += " WHERE " + sqlFilter.GetFilter() + " ";
            // The order-by text is prefixed with the table name, so GetOrderBy must give a bare
            // column of TableTrainingGameResult; Value gives ORDER BY
            // TableTrainingGameResult.Value.
            query += " ORDER BY TableTrainingGameResult." + sqlFilter.GetOrderBy() + " ";
            query += " ;";

            return query;
        }

        /// <summary>
        /// Get Clear Table Query.
        /// </summary>
        /// <param name="idWorld"></param>
        /// <param name="typeLeague"></param>
        protected override string GetClearTableQuery(ulong idWorld, TypeLeague typeLeague)
        {
            string query = "DELETE FROM " + GetTableName();
            // For idWorld 3 and a league whose byte value is 1, the subquery collects the ids of
            // players whose team has IdWorld 3 and TypeLeague 1. Those players' result rows are
            // deleted.
            query += " WHERE TableTrainingGameResult.IdPlayer ";
            query += " IN (SELECT TablePlayer.ID FROM TablePlayer, TableTeam ";
            query += " WHERE TablePlayer.IdTeam = TableTeam.ID ";
            query += " AND TableTeam.IdWorld = " + idWorld;
            query += " AND TableTeam.TypeLeague = " + (byte)typeLeague + ")";
            query += " ;";
            return query;
        }

        /// <summary>
        /// Get Query Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlTrainingGameResult sqlTrainingGameResult = sqlObject as SqlTrainingGameResult;

            string query = " " + sqlTrainingGameResult.IdPlayer;
            query += ", " + sqlTrainingGameResult.IdGame;
            // Value and RegisValue use the invariant culture so the decimal separator is always a
            // dot. Under a culture such as French, 2.5 would otherwise print as 2,5 and split into
            // two items of the comma-separated list.
            query += ", " + Convert.ToString(sqlTrainingGameResult.Value, System.Globalization.CultureInfo.InvariantCulture);
            query += ", " + Convert.ToString(sqlTrainingGameResult.RegisValue, System.Globalization.CultureInfo.InvariantCulture);
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Query Field Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTrainingGameResult sqlTrainingGameResult = sqlObject as SqlTrainingGameResult;

            // Only fields that have a value add a clause, each starting with ', '. With just Value
            // = 1.5 set, the result is ', Value = 1.5 '.
            string query = "";
            if (sqlTrainingGameResult.IdPlayer.HasValue == true)
                query += ", IdPlayer = " + sqlTrainingGameResult.IdPlayer;
            if (sqlTrainingGameResult.IdGame.HasValue == true)
                query += ", IdGame = " + sqlTrainingGameResult.IdGame;
            if (sqlTrainingGameResult.Value.HasValue == true)
                query += ", Value = " + Convert.ToString(sqlTrainingGameResult.Value, System.Globalization.CultureInfo.InvariantCulture);
            if (sqlTrainingGameResult.RegisValue.HasValue == true)
                query += ", RegisValue = " + Convert.ToString(sqlTrainingGameResult.RegisValue, System.Globalization.CultureInfo.InvariantCulture);
            query += " ";

            return query;
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTrainingGameResult sqlTrainingGameResult = new SqlTrainingGameResult();

            int index = 0;
            // Eight columns are read in the order of GetSelectQuery: Id, IdPlayer, IdGame, Value,
            // RegisValue, then Name, Surname and the game name. The three names are direct string
            // casts and throw InvalidCastException on DBNull.
            sqlTrainingGameResult.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlTrainingGameResult.IdPlayer = Convert.ToUInt64(dbDataRecord[index++]);
            sqlTrainingGameResult.IdGame = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTrainingGameResult.Value = Convert.ToSingle(dbDataRecord[index++]);
            sqlTrainingGameResult.RegisValue = Convert.ToSingle(dbDataRecord[index++]);
            sqlTrainingGameResult.Name = (String)dbDataRecord[index++];
            sqlTrainingGameResult.Surname = (String)dbDataRecord[index++];
            sqlTrainingGameResult.GameName = (String)dbDataRecord[index++];


            return sqlTrainingGameResult;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTrainingGameResult();
        }
    }
}
