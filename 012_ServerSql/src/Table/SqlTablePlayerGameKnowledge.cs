/*
 * Reads and writes per-player, per-game Knowledge values in TablePlayerGameKnowledge and computes
 * a player's average. The column list, the value list and the assignment list all keep the order
 * IdPlayer, IdGame, Knowledge, and BindRecord expects the same order after the ID. GetSelectQuery
 * builds its own SELECT from the filter's WHERE and ORDER BY text. Knowledge is capped at 99 every
 * time it is written. SelectAverage sends its own query through the shared handler and falls back
 * to 0 when the average comes back NULL.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;


namespace Server.Sql.Table
{
    public class SqlTablePlayerGameKnowledge : SqlTable
    {
        public SqlTablePlayerGameKnowledge() {}

        /// <summary>
        /// Only this constructor attaches a handler through SetSqlHandler.
        /// </summary>
        public SqlTablePlayerGameKnowledge(SqlHandler sqlHandler)
        {
                SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TablePlayerGameKnowledge";
        }

        public override string GetField()
        {
            string querry = "" +
                            "  IdPlayer " +
                            ", IdGame " +
                            ", Knowledge " +
                            " ";
            return querry;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// The filter must be non-null, because GetFilter and GetOrderBy are always called, and
        /// GetOrderBy must return usable text since ORDER BY is always emitted. When the filter is
        /// a SqlFilterPlayerGameKnowledge with IdTeam set, TablePlayer is added as a plain cross
        /// product. The filter's condition must then link the two tables, or each knowledge row
        /// repeats once per player.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string querry = "";

            querry += " SELECT";
            // The ID comes first, matching the position BindRecord reads it from.
            querry += "  TablePlayerGameKnowledge.ID";
            querry += ", TablePlayerGameKnowledge.IdPlayer";
            querry += ", TablePlayerGameKnowledge.IdGame";
            querry += ", TablePlayerGameKnowledge.Knowledge";
            querry += " FROM   TablePlayerGameKnowledge";
                if (sqlFilter is SqlFilterPlayerGameKnowledge)
                {
                    var filterPlayerGameKnowledge = sqlFilter as SqlFilterPlayerGameKnowledge;
                    if(filterPlayerGameKnowledge.IdTeam!=null)
                    {
                        querry += ", TablePlayer ";
                    }
                }
                querry += " WHERE "  + sqlFilter.GetFilter() + " ";
                querry += " ORDER BY " + sqlFilter.GetOrderBy() + " ";

                querry += " ;";
            return querry;
        }

        /// <summary>
        /// IdPlayer and IdGame are written bare. Knowledge must be set, because .Value is read
        /// without a check. Math.Min caps the value at 99, and the invariant culture keeps a dot as
        /// the decimal separator: 120.5 is written as 99 and 42.5 as 42.5, whatever the server
        /// locale.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    playerGameKnowledge = sqlObject as SqlPlayerGameKnowledge;
            string querry              = "" + 
                                         "  " + playerGameKnowledge.IdPlayer;
            querry += ", " + playerGameKnowledge.IdGame;
            querry += ", " + Math.Min(playerGameKnowledge.Knowledge.Value, 99).ToString(System.Globalization.CultureInfo.InvariantCulture);
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Only non-null properties produce an assignment, so a partial object sets just those
        /// columns. For example, Knowledge 150 alone yields ", Knowledge = 99 ", with the same cap
        /// that GetValue applies.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    playerGameKnowledge = sqlObject as SqlPlayerGameKnowledge;
            string querry              = "";
            if (playerGameKnowledge.IdPlayer != null)
            {
                querry += ", IdPlayer = " + playerGameKnowledge.IdPlayer;
            }
            if (playerGameKnowledge.IdGame != null)
            {
                querry += ", IdGame = " + playerGameKnowledge.IdGame;
            }
            if (playerGameKnowledge.Knowledge != null)
            {
                querry += ", Knowledge = " + Math.Min(playerGameKnowledge.Knowledge.Value, 99).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Reads the row by position: ID, IdPlayer, IdGame, Knowledge. IdGame is read as a 32-bit
        /// value while IdPlayer is 64-bit, so stored game ids must fit in UInt32.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var sqlGameKnowledge = new SqlPlayerGameKnowledge();
            int index = 0;
            sqlGameKnowledge.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlGameKnowledge.IdPlayer = Convert.ToUInt64(dbDataRecord[index++]);
            sqlGameKnowledge.IdGame = Convert.ToUInt32(dbDataRecord[index++]);
            sqlGameKnowledge.Knowledge = Convert.ToSingle(dbDataRecord[index++]);

            return sqlGameKnowledge;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerGameKnowledge();
        }

        /// <summary>
        /// Computes the mean Knowledge over all rows of one player. Errors raised while executing
        /// the query are logged, not rethrown. The reader is disposed in the finally block on every
        /// return path.
        /// </summary>
        public float SelectAverage(ulong id)
        {
            DbDataReader dbDataReader = null;
            string       querry       = null;
            try
            {
                // The id is an unsigned number, so concatenating it inserts only digits into the
                // statement.
                querry = "SELECT AVG(Knowledge) FROM " + GetTableName() + " WHERE IdPlayer = " + id + ";";
                dbDataReader = _sqlHandler.SqlExecuteQuery(querry);
            }
            catch (Exception e)
            {
                SqlLogger.Logger.LogError(e.ToString());
            }

            try
            {
            foreach (DbDataRecord record in dbDataReader)
                    {
                // AVG over zero rows returns NULL, which arrives as DBNull and prints as empty
                // text, so a player with no entries gets the 0 below. With rows of 40 and 60 the
                // method returns 50. Only the first record is read.
                if (!record[0].ToString().Equals(""))
                {
                    return Convert.ToSingle(record[0]);
                }
            }
            return 0;
            }
            finally
            {
                if (dbDataReader != null) dbDataReader.Dispose();
            }
        }
    }
}
