/*
 * Maps SqlStatAgrMatch objects, a byte blob tied to a stat match id, to the StatAgrMatch table.
 * The blob is written as an x'...' literal built by SqlTool.ByteArrayToString and read back as a
 * raw byte array. GetField, GetValue and BindRecord all keep Data before IdStatMatch.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableStatAgrMatch : SqlTable
    {
        public SqlTableStatAgrMatch()
        {
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public SqlTableStatAgrMatch(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAgrMatch";
        }

        public override string GetField()
        {
            string sqlRequest = "  Data";
            sqlRequest += ", IdStatMatch";
            sqlRequest += " ";

            return sqlRequest;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatAgrMatch oSqlAppDataType = (SqlStatAgrMatch)sqlObject;
            // In an x'...' literal the database reads the quoted text as hexadecimal bytes, so the
            // value is stored as binary rather than as text. IdStatMatch is quoted here but
            // written bare in GetFieldValue.
            string sqlRequest = "  x'" + SqlTool.ByteArrayToString(oSqlAppDataType.Data) +
                                "'";
            sqlRequest += ", '" + oSqlAppDataType.IdStatMatch + "'";
            sqlRequest += " ";

            return sqlRequest;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatAgrMatch oSqlAppDataType = (SqlStatAgrMatch)sqlObject;
            string sqlRequest = "";

            // Data is always included in an update, while IdStatMatch is included only when it is
            // non-null.
            sqlRequest += ", Data = x'" + SqlTool.ByteArrayToString(oSqlAppDataType.Data) +
                          "'";

            if (oSqlAppDataType.IdStatMatch != null)
                sqlRequest += ", IdStatMatch  = " + oSqlAppDataType.IdStatMatch;

            sqlRequest += " ";

            return sqlRequest;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 1 is cast straight to byte[], so the column has to hold a blob. Columns 0 and
            // 2 are the row id and the stat match id.
            SqlStatAgrMatch oSqlStatAgrMatch = new SqlStatAgrMatch
                                                   {
                                                       Id =
                                                           Convert.ToUInt64(
                                                               dbDataRecord[0]),
                                                       Data =
                                                           (byte[])dbDataRecord[1],
                                                       IdStatMatch =
                                                           Convert.ToUInt64(
                                                               dbDataRecord[2])
                                                   };
            return oSqlStatAgrMatch;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAgrMatch();
        }
    }
}
