/*
 * Maps SqlPlayerInjury objects to TablePlayerInjury. A custom select joins each injury to its
 * player and that player's team, so a read also carries the player's position, name, surname, team
 * name and team id. Writes touch only the six injury columns: GetValue fills all of them in order,
 * and GetFieldValue emits only the set ones. BindRecord reads the select's twelve columns by
 * position, so the select list and the binding order must change together.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;
using Server.Sql.Filter;
using System;
using System.Globalization;

namespace Server.Sql.Table
{
    public class SqlTablePlayerInjury : SqlTable
    {
        public SqlTablePlayerInjury()
        {
        }

        public SqlTablePlayerInjury(SqlHandler sqlHandler)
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
            return ("TablePlayerInjury");
        }

        public override string GetField()
        {
            // The table's ID is not written; only these six columns are, in the order GetValue
            // follows.
            string strReturn = " IdPlayer ";
            strReturn += ", TypeInjury ";
            strReturn += ", Duration ";
            strReturn += ", IsSerious ";
            strReturn += ", TimeOff ";
            strReturn += ", Day";
            return (strReturn);
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query;
            // The inner joins drop any injury whose player or team row is missing. The filter text
            // follows WHERE directly, so it must be a complete condition. The order-by text is
            // prefixed with "TablePlayerInjury.", so GetOrderBy must name one column of that
            // table; for example, "Day" gives "ORDER BY TablePlayerInjury.Day".
            query = "SELECT TablePlayerInjury.ID " +
                    ",TablePlayerInjury.IdPlayer " +
                    ",TablePlayerInjury.TypeInjury " +
                    ",TablePlayerInjury.Duration " +
                    ",TablePlayerInjury.IsSerious " +
                    ",TablePlayerInjury.TimeOff " +
                    ",TablePlayerInjury.Day" +
                    ",TablePlayer.IdPlayerType" +
                    ",TablePlayer.Name " +
                    ",TablePlayer.Surname " +
                    ",TableTeam.Name " +
                    ",TablePlayer.IdTeam" +
                    " FROM " +
                    " TablePlayerInjury JOIN TablePlayer ON TablePlayer.ID = TablePlayerInjury.IdPlayer" +
                    " JOIN TableTeam ON TableTeam.ID = TablePlayer.IdTeam WHERE " +
                    sqlFilter.GetFilter() + " ORDER BY TablePlayerInjury." + sqlFilter.GetOrderBy() + "";
            query += " ;";
            return (query);
        }
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlPlayerInjury sqlPlayerInjury = sqlObject as SqlPlayerInjury;
            string strReturn            = " ";
            // TypeInjury must be set here, because casting a null enum to byte throws
            // InvalidOperationException. The two booleans go through Convert.ToInt32, so true
            // gives 1 and false gives 0.
            strReturn                   = strReturn + sqlPlayerInjury.IdPlayer;
            strReturn                   = strReturn + ", " + (byte)sqlPlayerInjury.TypeInjury;
            // Invariant culture keeps the decimal point, so 2.5 is written as 2.5 rather than 2,5,
            // which the database would read as two values.
            strReturn                   = strReturn + ", " + Convert.ToString(sqlPlayerInjury.Duration, CultureInfo.InvariantCulture);
            strReturn                   = strReturn + ", " + Convert.ToInt32(sqlPlayerInjury.IsSerious);
            strReturn                   = strReturn + ", " + Convert.ToInt32(sqlPlayerInjury.TimeOff);
            strReturn                   = strReturn + ", " + sqlPlayerInjury.Day;
            return (strReturn);
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlPlayerInjury sqlPlayerInjury = sqlObject as SqlPlayerInjury;
            string strReturn = string.Empty;
            // Each set field appends ", column = value", and unset fields are skipped.
            if (sqlPlayerInjury.IdPlayer.HasValue)
            {
                strReturn = strReturn + ", IdPlayer = " + sqlPlayerInjury.IdPlayer.Value;
            }
            if (sqlPlayerInjury.TypeInjury.HasValue)
            {
                strReturn = strReturn + ", TypeInjury = " + (byte)sqlPlayerInjury.TypeInjury;
            }
            if (sqlPlayerInjury.Duration.HasValue)
            {
                strReturn = strReturn + ", Duration = " + Convert.ToString(sqlPlayerInjury.Duration, CultureInfo.InvariantCulture);
            }
            if (sqlPlayerInjury.IsSerious.HasValue)
            {
                strReturn = strReturn + ", IsSerious = " + Convert.ToInt32(sqlPlayerInjury.IsSerious);
            }
            if (sqlPlayerInjury.TimeOff.HasValue)
            {
                strReturn = strReturn + ", TimeOff = " + Convert.ToInt32(sqlPlayerInjury.TimeOff);
            }
            if (sqlPlayerInjury.Day.HasValue)
            {
                strReturn = strReturn + ", Day = " + Convert.ToInt32(sqlPlayerInjury.Day);
            }
            return (strReturn);
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlPlayerInjury sqlPlayerInjury = new SqlPlayerInjury();

            int i = 0;
            // Indexes 0 to 6 hold the injury columns, and indexes 7 to 11 come from the joined
            // player and team rows.
            sqlPlayerInjury.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlPlayerInjury.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);           
            sqlPlayerInjury.TypeInjury = (TypeInjury)Convert.ToByte(dbDataRecord[i++]);
            sqlPlayerInjury.Duration = Convert.ToSingle(dbDataRecord[i++]);
            // Convert.ToBoolean treats any nonzero number as true.
            sqlPlayerInjury.IsSerious = Convert.ToBoolean(dbDataRecord[i++]);
            sqlPlayerInjury.TimeOff = Convert.ToBoolean(dbDataRecord[i++]);
            sqlPlayerInjury.Day = Convert.ToUInt32(dbDataRecord[i++]);
            // The player's IdPlayerType column is stored as Position through a byte cast to
            // Player_Type.
            sqlPlayerInjury.Position = (Player_Type)Convert.ToByte(dbDataRecord[i++]);
            // The string casts need non-NULL name columns, because a NULL arrives as DBNull and
            // the cast throws InvalidCastException.
            sqlPlayerInjury.Name = (string)dbDataRecord[i++];
            sqlPlayerInjury.Surname = (string)dbDataRecord[i++];
            sqlPlayerInjury.TeamName = (string)dbDataRecord[i++];
            sqlPlayerInjury.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            return (sqlPlayerInjury);
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerInjury();
        }
    }
}
