using System;
using System.Data.Common;

namespace Server.Sql.Table {
    /// <summary>
    /// Maps the turn-exchange table: source team, turn and exchange team per row, with Id read
    /// first when binding.
    /// </summary>
    public class SqlTableTurnExchange : SqlTable {
        public SqlTableTurnExchange(){
        }

        public SqlTableTurnExchange(SqlHandler sqlHandler) {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TableTurnExchange";
        }

        public override string GetField()
        {
            // Column order here must match GetValue, since inserts pair the two lists by position.
            string values = "";
            values += "  IdTeamSource " + "";
            values += ", Turn " + "";
            values += ", IdTeamExchange " + "";
            values += " ";
            return values;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTurnExchange rowDeserialized = (Server.Sql.Object.SqlTurnExchange)sqlObject;
            string values = "  "+rowDeserialized.IdTeamSource;
            values += ", "+rowDeserialized.Turn;
            values += ", "+rowDeserialized.IdTeamExchange;
            values += " ";
            return values;
        }

        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTurnExchange rowDeserialized = (Server.Sql.Object.SqlTurnExchange)sqlObject;
            string values = "";
            // Each set column adds a leading ", " so the caller must strip or absorb the first
            // comma; an empty result means no column is updated.
            if (rowDeserialized.IdTeamSource != null) {
                values += ", IdTeamSource = "+rowDeserialized.IdTeamSource;
            }
            if (rowDeserialized.Turn != null) {
                values += ", Turn = "+rowDeserialized.Turn;
            }
            if (rowDeserialized.IdTeamExchange != null) {
                values += ", IdTeamExchange = "+rowDeserialized.IdTeamExchange;
            }
            values += " ";
            return values;
        }

        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            Server.Sql.Object.SqlTurnExchange rowDeserialized = new Server.Sql.Object.SqlTurnExchange();
            int indexerValue = 0;
            // Reads by position: column 0 is Id, then the three fields in GetField order;
            // reordering the select columns shifts every value.
            rowDeserialized.Id = Convert.ToUInt64(dbDataRecord[indexerValue++]);
            rowDeserialized.IdTeamSource = Convert.ToUInt32(dbDataRecord[indexerValue++]);
            // Convert.ToByte throws on a stored Turn above 255 or below 0.
            rowDeserialized.Turn = Convert.ToByte(dbDataRecord[indexerValue++]);
            rowDeserialized.IdTeamExchange = Convert.ToUInt32(dbDataRecord[indexerValue++]);
            return rowDeserialized;
        }

        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryTurnExchange();
        }
    }
}
