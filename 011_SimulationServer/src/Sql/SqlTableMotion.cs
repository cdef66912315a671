/*
 * Maps the Parameter_Motion table for reading only. It names the table and its CONSTANT, X and Y
 * columns and turns each record into a SqlMotion. The update, value and field-value builders throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace SimulationServer.Sql
{
    public class SqlTableMotion : Server.Sql.Table.SqlTable
    {
        public SqlTableMotion()
        {
        }
        public SqlTableMotion(Server.Sql.SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }
        
        public override List<string> GetUpdateField(Server.Sql.Object.SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }
        public override List<string> GetUpdateValue(Server.Sql.Object.SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }
        public override string GetTableName()
        {
            return "Parameter_Motion";
        }

        public override string GetField()
        {
            // Leading and trailing spaces let the list sit directly between other query text.
            string strField = "  CONSTANT";
            strField += ", X";
            strField += ", Y";
            strField += " ";
            return strField;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(Server.Sql.Object.SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetFieldValue(Server.Sql.Object.SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads by position: 0 is the row id, 1 the CONSTANT name, and 2 and 3 the coordinates,
        /// matching GetField's order after the id. The name is cast directly, so a null column
        /// value, which arrives as DBNull, throws InvalidCastException. A negative id throws
        /// OverflowException in the conversion to UInt64.
        /// </summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlMotion
            {
                Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[0])),
                Name = (string)dbDataRecord[1],
                X = Convert.ToDouble(dbDataRecord[2]),
                Y = Convert.ToDouble(dbDataRecord[3])
            };
        }

        /// <summary>
        /// Supplies the typed container into which bound SqlMotion rows are collected.
        /// </summary>
        public override Server.Sql.Object.SqlDictionary GetDictionary()
        {
            return new Server.Sql.Object.SqlDictionary<SqlMotion>();
        }
    }
}
