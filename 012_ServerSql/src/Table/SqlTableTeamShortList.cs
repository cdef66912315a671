/*
 * Maps SqlTeamShortList objects, each a team id, a player id and a TypeScout value, to
 * TableTeamShortList. GetValue builds an insert list and GetFieldValue an assignment list, both in
 * the column order of GetField. BindRecord reads a record back in that order after a leading Id.
 */
namespace Server.Sql.Table
{
    using System;
    using System.Data.Common;

    using Server.Sql.Object;

    /// <summary>
    /// Table TeamShortList.
    /// </summary>
    public class SqlTableTeamShortList : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlTableTeamShortList()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlTableTeamShortList(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get Table Name.
        /// </summary>
        public override string GetTableName()
        {
            return "TableTeamShortList";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            string query = "  IdTeam ";
            query += ", IdPlayer ";
            query += ", TypeScout ";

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
        /// Get Query Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetValue(SqlObject sqlObject)
        {
            // The as cast yields null for any other type, so a wrong argument throws
            // NullReferenceException on the next line.
            SqlTeamShortList sqlTeamShortList = sqlObject as SqlTeamShortList;

            string query = "  " + sqlTeamShortList.IdTeam;
            query += ", " + sqlTeamShortList.IdPlayer;
            // TypeScout is nullable, so the byte cast throws InvalidOperationException when it has
            // no value. The enum is stored as its byte, so a TypeScout whose value is 2 is written
            // as 2.
            query += ", " + (byte)sqlTeamShortList.TypeScout;

            return query;
        }

        /// <summary>
        /// Get Query Field Value.
        /// </summary>
        /// <param name="sqlObject"></param>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTeamShortList sqlTeamShortList = sqlObject as SqlTeamShortList;

            // Only fields that have a value add a clause, each starting with ', '. With nothing
            // set, the result is an empty string.
            string query = "";
            if (sqlTeamShortList.IdTeam.HasValue == true)
                query += ", IdTeam = " + sqlTeamShortList.IdTeam;
            if (sqlTeamShortList.IdPlayer.HasValue == true)
                query += ", IdPlayer = " + sqlTeamShortList.IdPlayer;
            if (sqlTeamShortList.TypeScout.HasValue == true)
                query += ", TypeScout = " + (byte)sqlTeamShortList.TypeScout;

            return query;
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTeamShortList sqlTeamShortList = new SqlTeamShortList();

            int index = 0;
            // Reads Id, IdTeam, IdPlayer and TypeScout by position. The scout type is read as a
            // byte, so a stored value over 255 throws OverflowException before the enum cast.
            sqlTeamShortList.Id = Convert.ToUInt64(dbDataRecord[index++]);
            sqlTeamShortList.IdTeam = Convert.ToUInt32(dbDataRecord[index++]);
            sqlTeamShortList.IdPlayer = Convert.ToUInt64(dbDataRecord[index++]);
            sqlTeamShortList.TypeScout = (TypeScout)Convert.ToByte(dbDataRecord[index++]);

            return sqlTeamShortList;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTeamShortList();
        }
    }
}
