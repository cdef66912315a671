/*
 * Maps a player's suspension between SqlPlayerSuspension and SQL text: the player id and a
 * remaining duration stored as a byte. GetValue and GetField share the column order IdPlayer,
 * Duration. BindRecord reads the ID before those two columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TablePlayerSuspension, a player's suspension and the match days it still lasts, to
    /// SqlPlayerSuspension. The days work it (ToolDay) inserts, updates and deletes its rows.
    /// </summary>
    public class SqlTablePlayerSuspension : SqlTable
    {
        public SqlTablePlayerSuspension()
        {
        }

        public SqlTablePlayerSuspension(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TablePlayerSuspension";
        }

        public override string GetField()
        {
            return " IdPlayer , Duration ";
        }

        public override string GetTableField()
        {
            // Selects reuse the unqualified insert columns.
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlPlayerSuspension sqlPlayerSuspension = sqlObject as SqlPlayerSuspension;
            // Both values are concatenated as they are, with no trailing space, unlike most other
            // tables here.
            return " " + sqlPlayerSuspension.IdPlayer + ", " + sqlPlayerSuspension.Duration;
        }

        /// <summary>
        /// Each set property adds ", Column = value"; for example, Duration 2 alone gives ",
        /// Duration = 2", and an object with nothing set yields an empty string.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlPlayerSuspension sqlPlayerSuspension = sqlObject as SqlPlayerSuspension;
            string strReturn = string.Empty;
            if (sqlPlayerSuspension.IdPlayer.HasValue)
            {
                strReturn += ", IdPlayer = " + sqlPlayerSuspension.IdPlayer.Value;
            }
            if (sqlPlayerSuspension.Duration.HasValue)
            {
                strReturn += ", Duration = " + sqlPlayerSuspension.Duration.Value;
            }
            return strReturn;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            SqlPlayerSuspension sqlPlayerSuspension = new SqlPlayerSuspension();
            sqlPlayerSuspension.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlPlayerSuspension.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            // Duration is read with Convert.ToByte, so a stored value above 255 or below 0 throws
            // OverflowException.
            sqlPlayerSuspension.Duration = Convert.ToByte(dbDataRecord[i++]);
            return sqlPlayerSuspension;
        }

        public override SqlDictionary GetDictionary()
        {
            // Uses the generic SqlDictionary rather than a dedicated dictionary class.
            return new SqlDictionary<SqlPlayerSuspension>();
        }
    }
}
