/*
 * Maps the Playbook_Actions table to SqlPlaybookAction objects for reading. BindRecord turns each
 * fetched record into an action with enum-typed arguments and step, and GetDictionary supplies the
 * matching SqlDictionary type.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using SimulationServer.Enums;
using Server.Sql.Table;

namespace SimulationServer.Sql
{
    public class SqlTablePlaybookAction : SqlTable
    {
        /// <summary>
        /// The parameterless constructor leaves the SQL handler unset, while the other constructor
        /// assigns it.
        /// </summary>
        public SqlTablePlaybookAction()
        {
        }

        public SqlTablePlaybookAction(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Playbook_Actions";
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The column list keeps its leading and trailing spaces, and GetTableField returns this
        /// same string.
        /// </summary>
        public override string GetField()
        {
            string result = "  idPlaybook_Action_Arg1"
                + ", idPlaybook_Action_Arg2"
                + ", idPlaybook_Action_Step"
                + " ";
            return result;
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

        /// <summary>
        /// Each column goes through Convert.ToInt32 and is cast to its enum, so a value with no
        /// matching enum member still casts without error. Id is converted to Int32 before UInt64,
        /// so a negative value throws OverflowException.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlPlaybookAction result = new SqlPlaybookAction();
            int i = 0;
            result.Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i]));
            result.Action = (PlaybookAction)Convert.ToInt32(dbDataRecord[i++]);
            result.Arg1 = (Playbook_Actions_Arg)Convert.ToInt32(dbDataRecord[i++]);
            result.Arg2 = (Playbook_Actions_Arg)Convert.ToInt32(dbDataRecord[i++]);
            result.Step = (Playbook_Actions_Step)Convert.ToInt32(dbDataRecord[i++]);

            return result;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionary<SqlPlaybookAction>();
        }
    }
}
