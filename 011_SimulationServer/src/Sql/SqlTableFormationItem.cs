/*
 * Maps the Formation_Item table for reading only. It names the table, lists its columns and turns
 * each result record into a SqlFormationItem. The update, value and field-value builders all throw
 * NotImplementedException, so this table serves selects but not writes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace SimulationServer.Sql
{
    public class SqlTableFormationItem : Server.Sql.Table.SqlTable
    {
        public SqlTableFormationItem()
        {
        }
        public SqlTableFormationItem(Server.Sql.SqlHandler sqlHandler)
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
            return "Formation_Item";
        }

        /// <summary>
        /// Leading and trailing spaces let the list sit directly between other query text.
        /// </summary>
        public override string GetField()
        {
            string strField = "  idFormation";
            strField += ", idPlayer_Type";
            strField += ", iNumber";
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
        /// Reads by position: column 0 is the row id, followed by the columns in GetField's order.
        /// Changing either order without the other shifts every value. The id is converted to Int32
        /// and then to UInt32, so a negative id throws OverflowException. Any integer is accepted
        /// as a Player_Type, even one the enum does not define.
        /// </summary>
        public override Server.Sql.Object.SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlFormationItem sqlFormationItem = new SqlFormationItem();
            int index = 0;
            sqlFormationItem.Id = Convert.ToUInt32(Convert.ToInt32(dbDataRecord[index++]));
            sqlFormationItem.IdFormation = Convert.ToInt32(dbDataRecord[index++]);
            sqlFormationItem.PlayerType = (Server.Sql.Player_Type)Convert.ToInt32(dbDataRecord[index++]);
            sqlFormationItem.Number = Convert.ToInt32(dbDataRecord[index++]);
            sqlFormationItem.X = Convert.ToDouble(dbDataRecord[index++]);
            sqlFormationItem.Y = Convert.ToDouble(dbDataRecord[index++]);
            return sqlFormationItem;
        }

        /// <summary>
        /// Supplies the typed container into which bound SqlFormationItem rows are collected.
        /// </summary>
        public override Server.Sql.Object.SqlDictionary GetDictionary()
        {
            return new Server.Sql.Object.SqlDictionary<SqlFormationItem>();
        }
    }
}
