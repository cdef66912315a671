/*
 * Maps training entries to TableTraining, each tying a team to a manager type, training type,
 * player, game and two player groups. Reads use a SELECT that pairs each training row with its
 * team, so the filter may test TableTeam columns, and BindRecord reads the eight selected columns
 * by position. Writes use the seven GetField columns, and GetClearTableQuery removes the rows of
 * every team in one world and league.
 */
namespace Server.Sql.Table {
    using System;
    using System.Data.Common;
    
    /// <summary>Table Training</summary>
    public class SqlTableTraining : SqlTable {
        public SqlTableTraining() : base() {}
        public SqlTableTraining(SqlHandler sqlHandler) {
            SetSqlHandler(sqlHandler);
        }
        
        /// <summary>Get Name</summary>
        public override string GetTableName() {
            return "TableTraining";
        }
        /// <summary>Get the Field</summary>
        public override string GetField() {
            string Query = "  IdTeam";
            Query += ", TypeManager";
            Query += ", TypeTraining";
            Query += ", IdPlayer";
            Query += ", IdGame";
            Query += ", TypePlayerGroup1";
            Query += ", TypePlayerGroup2";
            Query += " ";
            return Query;
        }
        /// <summary> Get the Table Name & The Field</summary>
        public override string GetTableField() {
            return GetField();
        }
        /// <summary> Cross table SqlTableTraining & SqlTableTeam</summary>
        protected override string GetSelectQuery(Server.Sql.Filter.SqlFilter sqlFilter) {
            string Query = "SELECT";
            Query += "  TableTraining.ID,";
            Query += "  TableTraining.IdTeam";
            Query += ", TableTraining.TypeManager";
            Query += ", TableTraining.TypeTraining";
            Query += ", TableTraining.IdPlayer";
            Query += ", TableTraining.IdGame";
            Query += ", TableTraining.TypePlayerGroup1";
            Query += ", TableTraining.TypePlayerGroup2";
            // Listing both tables and requiring TableTeam.ID = TableTraining.IdTeam acts as an
            // inner join, so a training row whose team row is missing is not returned.
            Query += " FROM TableTraining, TableTeam";
            // Because AND binds tighter than OR, a filter with an OR outside parentheses would
            // apply the join condition only to its last term.
            Query += " WHERE " + sqlFilter.GetFilter() + " ";
            Query += " AND TableTeam.ID = TableTraining.IdTeam";
            Query += " ORDER BY " + sqlFilter.GetOrderBy() + " ";
            Query += " ;";
            return Query;
        }
        /// <summary>Get Value of fields : Use with the update action</summary>
        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTraining Training = sqlObject as Server.Sql.Object.SqlTraining;
            // All four enum fields must be set, since .Value throws on null; the values follow the
            // GetField order.
            string Value = "  " + Training.IdTeam;
            Value += ", " + (byte)Training.TypeManager.Value;
            Value += ", " + (byte)Training.TypeTraining.Value;
            Value += ", " + Training.IdPlayer;
            Value += ", " + Training.IdGame;
            Value += ", " + (byte)Training.TypePlayerGroup1.Value;
            Value += ", " + (byte)Training.TypePlayerGroup2.Value;
            Value += " ";
            return Value;
        }
        /// <summary>Update the object based on the condition</summary>
        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTraining Training = sqlObject as Server.Sql.Object.SqlTraining;
            string Fv = "";
            // Only set fields yield a ", Column = value" pair; the trailing space is still added
            // when none are set, which leaves a single space.
            if (Training.IdTeam.HasValue) {
                Fv += ",  IdTeam = " + Training.IdTeam;
            }
            if (Training.TypeManager.HasValue) {
                Fv += ", TypeManager = " + (byte)Training.TypeManager.Value;
            }
            if (Training.TypeTraining.HasValue) {
                Fv += ", TypeTraining = " + (byte)Training.TypeTraining.Value;
            }
            if (Training.IdPlayer.HasValue) {
                Fv += ", IdPlayer = " + Training.IdPlayer;
            }
            if (Training.IdGame.HasValue) {
                Fv += ", IdGame = " + Training.IdGame;
            }
            if (Training.TypePlayerGroup1.HasValue) {
                Fv += ", TypePlayerGroup1 = " + (byte)Training.TypePlayerGroup1.Value;
            }
            if (Training.TypePlayerGroup2.HasValue) {
                Fv += ", TypePlayerGroup2 = " + (byte)Training.TypePlayerGroup2.Value;
            }
            Fv += " ";
            return Fv;
        }
        /// <summary>Convert Record _ Object</summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            Server.Sql.Object.SqlTraining Training = new Server.Sql.Object.SqlTraining();
            int NumCol = 0;
            // Positions 0 to 7 match GetSelectQuery: ID, then the seven GetField columns. Convert
            // fails on a DBNull in any of them, so none of these columns may be NULL.
            Training.Id = Convert.ToUInt64(dbDataRecord[NumCol++]);
            Training.IdTeam = Convert.ToUInt32(dbDataRecord[NumCol++]);
            Training.TypeManager = (TypeManager)Convert.ToByte(dbDataRecord[NumCol++]);
            Training.TypeTraining = (TypeTraining)Convert.ToByte(dbDataRecord[NumCol++]);
            Training.IdPlayer = Convert.ToUInt64(dbDataRecord[NumCol++]);
            Training.IdGame = Convert.ToUInt32(dbDataRecord[NumCol++]);
            Training.TypePlayerGroup1 = (TypePlayerGroup)Convert.ToByte(dbDataRecord[NumCol++]);
            Training.TypePlayerGroup2 = (TypePlayerGroup)Convert.ToByte(dbDataRecord[NumCol++]);
            return Training;
        }
        /// <summary>
        /// Deletes the training rows of teams in the given world and league; for example, world 7
        /// and a league that casts to 2 give DELETE FROM TableTraining WHERE TableTraining.IdTeam
        /// IN (SELECT ID FROM TableTeam WHERE TableTeam.IdWorld = 7 AND TableTeam.TypeLeague = 2) ;
        /// </summary>
        protected override string GetClearTableQuery(ulong idWorld, TypeLeague typeLeague) {
            String Query = "DELETE FROM " + GetTableName();
            Query += " WHERE TableTraining.IdTeam ";
            Query += " IN (SELECT ID FROM TableTeam ";
            Query += " WHERE TableTeam.IdWorld = " + idWorld;
            Query += " AND TableTeam.TypeLeague = " + (byte)typeLeague + ")";
            Query += " ;";
            return Query;
        }
        /// <summary>
        /// Returns a new SqlDictionaryTraining on each call.
        /// </summary>
        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryTraining();
        }
    }
}
