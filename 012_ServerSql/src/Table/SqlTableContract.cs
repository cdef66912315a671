/*
 * Maps contract records between SqlContract objects and the TableContract table as SQL text
 * fragments for the SqlTable base. GetField and GetTableField name ten columns, and GetValue
 * renders a contract's values in that same order. GetFieldValue renders only the non-null fields,
 * as assignments. BindRecord reads a result row back by position, expecting Id first and then the
 * ten columns in GetField order. Values are concatenated into the text unquoted, except DateLimit,
 * which is quoted and formatted with SqlConstant.DATETIME_FORMAT.
 */
using Server.Sql.Object;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Server.Sql.Table
{
    public class SqlTableContract : SqlTable
    {
        
        
        public SqlTableContract()
            : base()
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

        public SqlTableContract(SqlHandler sqlHandler)
            : base()
        {
            SetSqlHandler(sqlHandler);
        }

        public override String GetTableName()
        {
            return "TableContract";
        }

        public override String GetField()
        {
            String sqlQuery = " IdTeam";
            sqlQuery += ", IdPlayer";
            sqlQuery += ", StartSeason";
            sqlQuery += ", EndSeason";
            sqlQuery += ", AnnualSalary";
            sqlQuery += ", Guarantee";
            sqlQuery += ", SigningBonus";
            sqlQuery += ", IsOffer";
            sqlQuery += ", IdWorld";
            sqlQuery += ", DateLimit";
            return sqlQuery;
        }
        public override String GetTableField()
        {
            // These are the same ten columns prefixed with the table name, so they stay
            // unambiguous when a query joins another table with matching column names.
            String sqlQuery = " TableContract.IdTeam";
            sqlQuery += ", TableContract.IdPlayer";
            sqlQuery += ", TableContract.StartSeason";
            sqlQuery += ", TableContract.EndSeason";
            sqlQuery += ", TableContract.AnnualSalary";
            sqlQuery += ", TableContract.Guarantee";
            sqlQuery += ", TableContract.SigningBonus";
            sqlQuery += ", TableContract.IsOffer";
            sqlQuery += ", TableContract.IdWorld";
            sqlQuery += ", TableContract.DateLimit";
            return sqlQuery;
        }

        protected override String GetValue(SqlObject sqlObject)
        {
            // sqlObject must be a SqlContract, because the as cast gives null otherwise and the
            // first field access throws. DateLimit must also have a value, or .Value throws. A
            // null IsOffer is written as 0, since Convert.ToInt32 of a null object returns 0, and
            // true gives 1. For IdTeam 3 and IdPlayer 7 the text starts "  3, 7".
            SqlContract sqlContract = sqlObject as SqlContract;
            String sqlQuery = "  " + sqlContract.IdTeam;
            sqlQuery += ", " + sqlContract.IdPlayer;
            sqlQuery += ", " + sqlContract.StartSeason;
            sqlQuery += ", " + sqlContract.EndSeason;
            sqlQuery += ", " + sqlContract.AnnualSalary;
            sqlQuery += ", " + sqlContract.Guarantee;
            sqlQuery += ", " + sqlContract.SigningBonus;
            sqlQuery += ", " + Convert.ToInt32(sqlContract.IsOffer);
            sqlQuery += ", " + sqlContract.IdWorld;
            sqlQuery += ", " + "'" + sqlContract.DateLimit.Value.ToString(SqlConstant.DATETIME_FORMAT) + "' ";
            sqlQuery += " ";
            return sqlQuery;
        }

        protected override String GetFieldValue(SqlObject sqlObject)
        {
            SqlContract sqlContract = sqlObject as SqlContract;
            // Each set field adds a fragment that starts with ", ", so the result begins with a
            // comma whenever any field is set and is a single space when none are. With only
            // IdTeam = 3 and IsOffer = true set, the result is ",  IdTeam = 3, IsOffer = 1 ".
            String sqlFieldValue = "";
            if (sqlContract.IdTeam != null)
            {
                sqlFieldValue += ",  IdTeam = " + sqlContract.IdTeam;
            }
            if (sqlContract.IdPlayer != null)
            {
                sqlFieldValue += ", IdPlayer = " + sqlContract.IdPlayer;
            }
            if (sqlContract.StartSeason != null)
            {
                sqlFieldValue += ", StartSeason = " + sqlContract.StartSeason;
            }
            if (sqlContract.EndSeason != null)
            {
                sqlFieldValue += ", EndSeason = " + sqlContract.EndSeason;
            }
            if (sqlContract.AnnualSalary != null)
            {
                sqlFieldValue += ", AnnualSalary = " + sqlContract.AnnualSalary;
            }
            if (sqlContract.Guarantee != null)
            {
                sqlFieldValue += ", Guarantee = " + sqlContract.Guarantee;
            }
            if (sqlContract.SigningBonus != null)
            {
                sqlFieldValue += ", SigningBonus = " + sqlContract.SigningBonus;
            }
            if (sqlContract.IsOffer != null)
            {
                sqlFieldValue += ", IsOffer = " + Convert.ToInt32(sqlContract.IsOffer);
            }
            if (sqlContract.IdWorld != null)
            {
                sqlFieldValue += ", IdWorld = " + sqlContract.IdWorld;
            }
            if (sqlContract.DateLimit != null)
            {
                sqlFieldValue += ", DateLimit =  " + "'" + sqlContract.DateLimit.Value.ToString(SqlConstant.DATETIME_FORMAT) + "' ";
            }
            sqlFieldValue += " ";
            return sqlFieldValue;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Binding starts at column 0. The overload below lets a caller start at any offset and
            // keep reading after the contract's columns.
            int indexPosition = 0;
            return BindRecord(dbDataRecord, new SqlContract(), ref indexPosition);
        }

        public virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlContract sqlContract, ref int i)
        {
            // Reads eleven consecutive columns from position i, Id first and then the GetField
            // order, and leaves i eleven past its start; for example 5 becomes 16 for a contract
            // joined after five other columns. Every column must be non-null, because Convert
            // throws on DBNull.
            sqlContract.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // The value is read as UInt64 first and then narrowed; Convert.ToUInt32 throws
            // OverflowException above 4294967295.
            sqlContract.IdTeam = (uint?)Convert.ToUInt32(Convert.ToUInt64(dbDataRecord[i++]));
            sqlContract.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            sqlContract.StartSeason = (uint?)Convert.ToUInt32(dbDataRecord[i++]);
            sqlContract.EndSeason = (uint?)Convert.ToUInt32(dbDataRecord[i++]);
            sqlContract.AnnualSalary = (uint?)Convert.ToUInt32(dbDataRecord[i++]);
            sqlContract.Guarantee = (uint?)Convert.ToUInt32(dbDataRecord[i++]);
            sqlContract.SigningBonus = (uint?)Convert.ToUInt32(dbDataRecord[i++]);
            // The column may arrive as a Boolean or as a number, depending on provider and column
            // type. i has already moved on, so i - 1 re-reads the same column. Any number above 0
            // means true, so 1 gives true and 0 or a negative value gives false.
            sqlContract.IsOffer = (dbDataRecord[i++].GetType() == typeof(Boolean) ? Convert.ToBoolean(dbDataRecord[i-1]) : Convert.ToSByte(dbDataRecord[i - 1]) > 0 ? true : false);
            // The value is read as UInt32 and widened to ulong, so values above 4294967295 throw
            // despite the wider field.
            sqlContract.IdWorld = (ulong?)Convert.ToUInt32(dbDataRecord[i++]);
            sqlContract.DateLimit = (DateTime?)Convert.ToDateTime(dbDataRecord[i++]);
            return sqlContract;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryContract();
        }
    }
}
