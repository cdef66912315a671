/*
 * Maps turn-exchange rows to the TableTurnExchange table for the generic SqlTable methods.
 * GetField, GetValue and BindRecord list IdTeamSource, Turn and IdTeamExchange in the same order.
 * Inserted values are matched to columns by that position, and read records are bound by column
 * index.
 */
using System;
using System.Data.Common;

namespace Server.Sql.Table {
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

        /// <summary>
        /// Casts to SqlTurnExchange, so passing any other SqlObject throws InvalidCastException.
        /// The values are joined as plain numbers with no quoting.
        /// </summary>
        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTurnExchange sqlTurnExchange = (Server.Sql.Object.SqlTurnExchange)sqlObject;
            string values = "  "+sqlTurnExchange.IdTeamSource;
            values += ", "+sqlTurnExchange.Turn;
            values += ", "+sqlTurnExchange.IdTeamExchange;
            values += " ";
            return values;
        }

        /// <summary>
        /// Each assignment begins with ", ", so a result such as ", IdTeamSource = 4, Turn = 2 "
        /// always starts with a comma and ends with a space. A null field is left out.
        /// </summary>
        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject) {
            Server.Sql.Object.SqlTurnExchange sqlTurnExchange = (Server.Sql.Object.SqlTurnExchange)sqlObject;
            string values = "";
            if (sqlTurnExchange.IdTeamSource != null) {
                values += ", IdTeamSource = "+sqlTurnExchange.IdTeamSource;
            }
            if (sqlTurnExchange.Turn != null) {
                values += ", Turn = "+sqlTurnExchange.Turn;
            }
            if (sqlTurnExchange.IdTeamExchange != null) {
                values += ", IdTeamExchange = "+sqlTurnExchange.IdTeamExchange;
            }
            values += " ";
            return values;
        }

        /// <summary>
        /// Reads the columns by position: column 0 must be Id, followed by the three fields in
        /// GetField order. Convert.ToByte throws OverflowException for a Turn above 255.
        /// </summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord) {
            Server.Sql.Object.SqlTurnExchange sqlTurnExchange = new Server.Sql.Object.SqlTurnExchange();
            int indexerValue = 0;
            sqlTurnExchange.Id = Convert.ToUInt64(dbDataRecord[indexerValue++]);
            sqlTurnExchange.IdTeamSource = Convert.ToUInt32(dbDataRecord[indexerValue++]);
            sqlTurnExchange.Turn = Convert.ToByte(dbDataRecord[indexerValue++]);
            sqlTurnExchange.IdTeamExchange = Convert.ToUInt32(dbDataRecord[indexerValue++]);
            return sqlTurnExchange;
        }

        public override Server.Sql.Object.SqlDictionary GetDictionary() {
            return new Server.Sql.Object.SqlDictionaryTurnExchange();
        }
    }
}
