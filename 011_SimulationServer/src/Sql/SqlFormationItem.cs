/*
 * Holds one Formation_Item row as filled by SqlTableFormationItem.BindRecord.
 */
using System;
using System.Data.Common;

namespace SimulationServer.Sql
{
    public class SqlFormationItem : Server.Sql.Object.SqlObject
    {
        public int IdFormation;
        public Server.Sql.Player_Type PlayerType;
        public int Number;
        public double X;
        public double Y;
    }
}
