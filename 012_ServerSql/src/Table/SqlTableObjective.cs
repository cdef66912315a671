/*
 * Converts SqlObjective objects to and from rows of TableObjective. GetField names the two
 * columns, GetValue renders matching literals in the same order, GetFieldValue renders column =
 * value assignments, and BindRecord rebuilds an object from a record whose first column is the Id.
 * Name goes through Escape before being quoted, and Manager is written as its integer value.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableObjective : SqlTable
    {
        #region SqlTableObjective Constructors
       
        public SqlTableObjective(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        #endregion

        #region SqlTableObjective Implements SqlTable

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override string GetTableName()
        {
            return "TableObjective";
        }

        public override string GetField()
        {
            // Id is not listed, and the Name then TypeManager order must match the order of the
            // values GetValue produces.
            string parameter = "  Name";
            parameter += ", TypeManager";
            parameter += " ";
            return parameter;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlObjective sql = (SqlObjective)sqlObject;

            // A Name of O'Neil becomes 'O''Neil', and a Manager whose underlying value is 2 adds
            // ", 2".
            string values = "  '" + Escape(sql.Name) + "'";
            values += ", " + (int)sql.Manager;
            values += " ";

            return values;
        }
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlObjective sql = (SqlObjective)sqlObject;

            string values = "";
            // Each assignment starts with a comma, so the returned text begins with ", Name = ".
            values += ", Name = '" + Escape(sql.Name) + "'";
            values += ", TypeManager = " + (int)sql.Manager;
            values += " ";
            
            return values;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Reads by position: 0 is Id, 1 is Name and 2 is the Manager byte. A NULL Name would
            // fail the string cast.
            return new SqlObjective
            {
                Id = Convert.ToUInt32(dbDataRecord[0]),
                Name = (string)dbDataRecord[1],
                Manager = (TypeManager)Convert.ToByte(dbDataRecord[2]),
            };
        }
       
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryObjective();
        }

        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
