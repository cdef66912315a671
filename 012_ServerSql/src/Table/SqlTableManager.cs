/*
 * Maps SqlManager objects to TableManager, which holds a manager's name, type, two dates, team,
 * account, image, the four Car columns, affinity, world and five flags. GetField fixes the order
 * of the eighteen columns. GetValue repeats that order for an insert list, and BindRecord reads it
 * after a leading Id. GetFieldValue builds assignment clauses only for fields that are set. Text
 * goes through EscapeText, and dates are formatted with SqlConstant.DATETIME_FORMAT, both placed
 * inside single quotes in the query text.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;

    /// <summary>
    /// Table Manager.
    /// </summary>
    public class SqlTableManager : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlTableManager()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlTableManager(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get Table Name.
        /// </summary>
        public override string GetTableName()
        {
            return "TableManager";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            string query = "  Name";
            query += ", TypeManager";
            query += ", DateCreation";
            query += ", IdTeam";
            query += ", IdAccount";
            query += ", IdImage";
            query += ", DateConnection";
            query += ", CarBuLsLsPr";
            query += ", CarTtNgScTm";
            query += ", CarTgGeOfAn";
            query += ", CarOlMkDfTe";
            query += ", Affinity";
            query += ", IdWorld";
            query += ", Titular";
            query += ", Roster";
            query += ", Training";
            query += ", Gameplan";
            query += ", Philosophy";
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
        /// Escape a text value for a quoted Sql literal.
        /// </summary>
        /// <param name="value"></param>
        private static string EscapeText(string value)
        {
            // Doubles every single quote so the text stays inside its quoted literal; O'Neil
            // becomes O''Neil. A null name stays null and concatenates as nothing, giving the
            // empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Get Query Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetValue(SqlObject sqlObject)
        {
            SqlManager sqlTeam = (SqlManager)sqlObject;

            // Both dates are read through .Value, so DateCreation and DateConnection must be set
            // or InvalidOperationException is thrown. Casting Manager to int throws the same way
            // when it has no value.
            String query = " '" + EscapeText(sqlTeam.Name) + "'";
            query += ", " + (int)sqlTeam.Manager;
            query += ", '" + sqlTeam.DateCreation.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            query += ", " + sqlTeam.IdTeam;
            query += ", " + sqlTeam.IdAccount;
            query += ", " + sqlTeam.IdImage;
            query += ", '" + sqlTeam.DateConnection.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            query += ", " + sqlTeam.CarBuLsLsPr;
            query += ", " + sqlTeam.CarTtNgScTm;
            query += ", " + sqlTeam.CarTgGeOfAn;
            query += ", " + sqlTeam.CarOlMkDfTe;
            query += ", " + sqlTeam.Affinity;
            query += ", " + sqlTeam.IdWorld;
            // The flags are bool? and go through Convert.ToInt32(object): true gives 1, false
            // gives 0, and a flag with no value also gives 0.
            query += ", " + Convert.ToInt32(sqlTeam.Titular);
            query += ", " + Convert.ToInt32(sqlTeam.Roster);
            query += ", " + Convert.ToInt32(sqlTeam.Training);
            query += ", " + Convert.ToInt32(sqlTeam.Gameplan);
            query += ", " + Convert.ToInt32(sqlTeam.Philosophy);
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Query Field Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlManager sqlTeam = (SqlManager)sqlObject;

            String query = "";
            // Name is tested against null because it is a string, not a nullable value type. Each
            // set field adds a clause starting with a comma, so with only Name = Ann and Titular =
            // true set, the result is ',  Name = 'Ann', Titular = 1 '.
            if (sqlTeam.Name != null)
                query += ",  Name = '" + EscapeText(sqlTeam.Name) + "'";
            if (sqlTeam.Manager.HasValue == true)
                query += ", TypeManager = " + (int)sqlTeam.Manager;
            if (sqlTeam.DateCreation.HasValue == true)
                query += ", DateCreation = '" + sqlTeam.DateCreation.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            if (sqlTeam.IdTeam.HasValue == true)
                query += ", IdTeam = " + sqlTeam.IdTeam;
            if (sqlTeam.IdAccount.HasValue == true)
                query += ", IdAccount = " + sqlTeam.IdAccount;
            if (sqlTeam.IdImage.HasValue == true)
                query += ", IdImage = " + sqlTeam.IdImage;
            if (sqlTeam.DateConnection.HasValue == true)
                query += ", DateConnection = '" + sqlTeam.DateConnection.Value.ToString(SqlConstant.DATETIME_FORMAT) + "'";
            if (sqlTeam.CarBuLsLsPr.HasValue == true)
                query += ", CarBuLsLsPr = " + sqlTeam.CarBuLsLsPr;
            if (sqlTeam.CarTtNgScTm.HasValue == true)
                query += ", CarTtNgScTm = " + sqlTeam.CarTtNgScTm;
            if (sqlTeam.CarTgGeOfAn.HasValue == true)
                query += ", CarTgGeOfAn = " + sqlTeam.CarTgGeOfAn;
            if (sqlTeam.CarOlMkDfTe.HasValue == true)
                query += ", CarOlMkDfTe = " + sqlTeam.CarOlMkDfTe;
            if (sqlTeam.Affinity.HasValue == true)
                query += ", Affinity = " + sqlTeam.Affinity;
            if (sqlTeam.IdWorld.HasValue == true)
                query += ", IdWorld = " + sqlTeam.IdWorld;
            if (sqlTeam.Titular.HasValue == true)
                query += ", Titular = " + Convert.ToInt32(sqlTeam.Titular);
            if (sqlTeam.Roster.HasValue == true)
                query += ", Roster = " + Convert.ToInt32(sqlTeam.Roster);
            if (sqlTeam.Training.HasValue == true)
                query += ", Training = " + Convert.ToInt32(sqlTeam.Training);
            if (sqlTeam.Gameplan.HasValue == true)
                query += ", Gameplan = " + Convert.ToInt32(sqlTeam.Gameplan);
            if (sqlTeam.Philosophy.HasValue == true)
                query += ", Philosophy = " + Convert.ToInt32(sqlTeam.Philosophy);
            query += " ";

            return query;
        }
        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlManager sqlTeam = new SqlManager();

            int index = 0;
            // Nineteen columns are read by position: Id first, then the eighteen in GetField
            // order. Name is a direct string cast, so a DBNull name throws InvalidCastException.
            // TypeManager is read as a byte before the enum cast, and the five flags go through
            // Convert.ToBoolean, where any nonzero number reads as true.
            sqlTeam.Id = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.Name = (String)dbDataRecord[index++];
            sqlTeam.Manager = (TypeManager)Convert.ToByte(dbDataRecord[index++]);
            sqlTeam.DateCreation = Convert.ToDateTime(dbDataRecord[index++]);
            sqlTeam.IdTeam = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.IdAccount = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.IdImage = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.DateConnection = Convert.ToDateTime(dbDataRecord[index++]);
            // The four Car columns go through Convert.ToByte and throw OverflowException for a
            // stored value outside 0 to 255.
            sqlTeam.CarBuLsLsPr = Convert.ToByte(dbDataRecord[index++]);
            sqlTeam.CarTtNgScTm = Convert.ToByte(dbDataRecord[index++]);
            sqlTeam.CarTgGeOfAn = Convert.ToByte(dbDataRecord[index++]);
            sqlTeam.CarOlMkDfTe = Convert.ToByte(dbDataRecord[index++]);
            sqlTeam.Affinity = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.IdWorld = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeam.Titular = Convert.ToBoolean(dbDataRecord[index++]);
            sqlTeam.Roster = Convert.ToBoolean(dbDataRecord[index++]);
            sqlTeam.Training = Convert.ToBoolean(dbDataRecord[index++]);
            sqlTeam.Gameplan = Convert.ToBoolean(dbDataRecord[index++]);
            sqlTeam.Philosophy = Convert.ToBoolean(dbDataRecord[index++]);

            return sqlTeam;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryManager();
        }
    }
}
