/*
 * Maps SqlStatQuarter objects to the StatQuarter table, whose written columns are IdStatMatch and
 * IndexInMatch. GetValue renders both in GetField's order. GetFieldValue renders only those that
 * are set. BindRecord reads ID, IdStatMatch and IndexInMatch from positions 0, 1 and 2.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;
using Server.Sql.Filter;
using System;

namespace Server.Sql.Table
{
    public class SqlTableStatQuarter : SqlTable
    {
        public SqlTableStatQuarter()
        {

        }
        public SqlTableStatQuarter(SqlHandler sqlHandler)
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
            return ("StatQuarter");
        }

        public override string GetField()
        {
            string strReturn = "";
            strReturn += "  IdStatMatch ";
            strReturn += ", IndexInMatch ";
            strReturn += " ";

            return (strReturn);
        }

        public override string GetTableField()
        {
            return (GetField());
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlStatQuarter sqlStatQuarter = (SqlStatQuarter)sqlObject;

            // Values are written unquoted; for example, IdStatMatch 10 and IndexInMatch 3 give "
            // 10, 3 ".
            string strReturn = "  " + sqlStatQuarter.IdStatMatch;
            strReturn += ", " + sqlStatQuarter.IndexInMatch;
            strReturn += " ";

            return (strReturn);
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlStatQuarter sqlStatQuarter = (SqlStatQuarter)sqlObject;

            string strReturn = "";

            // A null field produces no fragment, so only the set columns appear, each prefixed by
            // ", ".
            if (sqlStatQuarter.IdStatMatch.HasValue)
            {
                strReturn += ", IdStatMatch  = " + sqlStatQuarter.IdStatMatch;
            }
            if (sqlStatQuarter.IndexInMatch.HasValue)
            {
                strReturn += ", IndexInMatch  = " + sqlStatQuarter.IndexInMatch;
            }
            strReturn += " ";

            return (strReturn);
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlStatQuarter()
            {
                Id = Convert.ToUInt64(dbDataRecord[0]),
                IdStatMatch = Convert.ToUInt64(dbDataRecord[1]),
                IndexInMatch = Convert.ToByte(dbDataRecord[2])
            };
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatQuarter();
        }
    }
}
