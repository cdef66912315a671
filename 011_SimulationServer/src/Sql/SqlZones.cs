/*
 * Maps rows of the Zones table to SqlZone objects that carry a name, X and Y coordinates and a
 * zone type. SqlTableZone supplies the table name and column list, and BindRecord reads each
 * record by column position.
 */
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql;
using System;
using System.Data.Common;

using SimulationServer.Enums;

namespace SimulationServer.Sql
{
    public class SqlZone : SqlObject
    {
        public string Name;
        public double X;
        public double Y;
        /// <summary>
        /// Every record loaded through BindRecord starts with this set to false.
        /// </summary>
        public bool IsFliped; // Parameter indicating if the z was already fliped durring the match : For NEAR_GOAL_POST. Need to know if the object is a right or left goalpost

        public SimulationServer.Enums.Zones_Type ZoneType;
    }

    public class SqlTableZone : SqlTable
    {
        /// <summary>
        /// Leaves the SQL handler unset; the other constructor passes one to SetSqlHandler.
        /// </summary>
        public SqlTableZone()
        {
        }

        public SqlTableZone(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Zones";
        }

        public override string GetField()
        {
            // Columns are joined with leading commas and padded with spaces at both ends.
            string field = "  CONSTANT";
            field += ", X";
            field += ", Y";
            field += ", idZonesType";
            field += " ";
            return field;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // Column 0 is converted to Int32 and then to UInt64, so a negative id throws
            // OverflowException; the direct cast of column 1 throws InvalidCastException if Name
            // is NULL.
            return new SqlZone(){
            Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[0])),
            Name = (string)dbDataRecord[1],
            X = Convert.ToDouble(dbDataRecord[2]),
            Y = Convert.ToDouble(dbDataRecord[3]),
            IsFliped = false,
            ZoneType = (SimulationServer.Enums.Zones_Type)Convert.ToUInt32(dbDataRecord[4])
            };
        }

        public override SqlDictionary GetDictionary()
        {
            // Returns a new, empty dictionary typed for SqlZone.
            return new SqlDictionary<SqlZone>();
        }
    }
}
