/*
 * Maps SqlInfoDraftTeamPlayer objects, each a team id, a player id and an order number, to the
 * InfoDraftTeamPlayer table. GetValue turns an object into an insert list and GetFieldValue into
 * an assignment list. BindRecord rebuilds an object from a record through an overload that walks a
 * shared column index. GetClearTableQuery deletes the rows of every team in one world and league.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;

    /// <summary>
    /// Table InfoDraftTeamPlayer.
    /// </summary>
    public class SqlTableInfoDraftTeamPlayer : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlTableInfoDraftTeamPlayer()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlTableInfoDraftTeamPlayer(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get Table Name.
        /// </summary>
        public override string GetTableName()
        {
            return "InfoDraftTeamPlayer";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            string query = "  IdTeam ";
            query += ", IdPlayer ";
            query += ", Number ";
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Table Field.
        /// </summary>
        public override string GetTableField()
        {
            // Same columns as GetField, but prefixed with the table name so they still resolve to
            // this table when a query also names another table that has an IdTeam column.
            string query = "  InfoDraftTeamPlayer.IdTeam ";
            query += ", InfoDraftTeamPlayer.IdPlayer ";
            query += ", InfoDraftTeamPlayer.Number ";
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Query Update Values.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer = (SqlInfoDraftTeamPlayer)sqlObject;
            String query = "  " + sqlInfoDraftTeamPlayer.IdTeam;
            query += ", " + sqlInfoDraftTeamPlayer.IdPlayer;
            // The Order property is written into the Number column; GetFieldValue and BindRecord
            // use the same pairing.
            query += ", " + sqlInfoDraftTeamPlayer.Order;
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Query Updates Values.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer = (SqlInfoDraftTeamPlayer)sqlObject;

            String query = "";
            // IdTeam is always written, while IdPlayer and Number are written only when they have
            // a value. The direct cast above throws InvalidCastException for any other SqlObject
            // type.
            query += ", IdTeam = " + sqlInfoDraftTeamPlayer.IdTeam;
            if (sqlInfoDraftTeamPlayer.IdPlayer.HasValue == true)
                query += ", IdPlayer = " + sqlInfoDraftTeamPlayer.IdPlayer;
            if (sqlInfoDraftTeamPlayer.Order.HasValue == true)
                query += ", Number = " + sqlInfoDraftTeamPlayer.Order;
            query += " ";

            return query;
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int index = 0;
            // Starts at column 0 and discards the final index.
            return BindRecord(dbDataRecord, new SqlInfoDraftTeamPlayer(), ref index);
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlInfoDraftTeamPlayer sqlInfoDraftTeamPlayer, ref int i)
        {
            // Reads four columns starting at position i and leaves i just past them, so i = 0 on
            // entry becomes 4. This lets a caller bind this object from a wider record and keep
            // reading from there. Number goes through Convert.ToByte, which throws
            // OverflowException above 255.
            sqlInfoDraftTeamPlayer.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlInfoDraftTeamPlayer.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            sqlInfoDraftTeamPlayer.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            sqlInfoDraftTeamPlayer.Order = Convert.ToByte(dbDataRecord[i++]);

            return sqlInfoDraftTeamPlayer;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInfoDraftTeamPlayer();
        }

        /// <summary>
        /// Get Clear Table Query.
        /// </summary>
        /// <param name="idWorld"></param>
        /// <param name="typeLeague"></param>
        protected override string GetClearTableQuery(ulong idWorld, TypeLeague typeLeague)
        {
            // For idWorld 3 and a league whose byte value is 1, the subquery selects TableTeam.ID
            // where IdWorld = 3 and TypeLeague = 1. Every row whose IdTeam is in that set is
            // removed.
            string query = "DELETE FROM " + GetTableName();
            query += " WHERE " + GetTableName() + ".IdTeam ";
            query += " IN (SELECT TableTeam.ID FROM TableTeam ";
            query += " WHERE TableTeam.IdWorld = " + idWorld;
            query += " AND TableTeam.TypeLeague = " + (byte)typeLeague + ")";
            query += " ;";
            return query;
        }
    }
}
