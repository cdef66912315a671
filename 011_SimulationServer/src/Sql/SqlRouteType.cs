/*
 * Maps rows of the Route_Type table to SqlRouteType objects. The table class supplies the table
 * name and column list for queries, and BindRecord turns each returned record into an object
 * holding id, name, player group and route size.
 */
using System;
using System.Collections.Generic;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using System.Data.Common;
using SimulationServer.Enums;

namespace SimulationServer.Sql
{
    public class SqlRouteType : SqlObject
    {
        public string Name;
        public TypePlayerGroup PlayerGroup;
        public Route_Size RouteSize;
    }

    public class SqlTableRouteType : SqlTable
    {
        public SqlTableRouteType() : base() { }

        public SqlTableRouteType(SqlHandler sqlHandler)
        {
            base.SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Route_Type";
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override string GetField()
        {
            string field = "  CONSTANT";
            field += ", idPlayer_Type_Group";
            field += ", idRoute_Size";
            field += " ";
            return field;
        }
        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Columns are read by position in the order id, name, player group, route size, so the
            // query's column order must match.
            int i = 0;
            SqlRouteType sqlRoute = new SqlRouteType();
            // The id is converted to Int32 first, and a negative value makes ToUInt64 throw
            // OverflowException.
            sqlRoute.Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i++]));
            sqlRoute.Name = (string)dbDataRecord[i++];
            // Enum values are parsed from the integer column's string form: 2 becomes "2" and
            // parses to the member with value 2. Enum.Parse accepts a number even when no member
            // has that value.
            sqlRoute.PlayerGroup = (TypePlayerGroup)Enum.Parse(typeof(TypePlayerGroup), Convert.ToInt32(dbDataRecord[i++]).ToString());
            sqlRoute.RouteSize = (Route_Size)Enum.Parse(typeof(Route_Size), Convert.ToInt32(dbDataRecord[i++]).ToString());
            return sqlRoute;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionary<SqlRouteType>();
        }
    }
}
