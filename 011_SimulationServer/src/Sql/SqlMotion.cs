/*
 * Holds one Parameter_Motion row filled by SqlTableMotion.BindRecord.
 */
using System;
using System.Data.Common;


namespace SimulationServer.Sql
{
    public class SqlMotion : Server.Sql.Object.SqlObject
    {
        public string Name;
        public double X;
        public double Y;
    }
}
