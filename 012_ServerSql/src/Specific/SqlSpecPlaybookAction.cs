/*
 * Maps rows of the Playbook_Actions table to ActionArgType objects, each pairing two
 * Playbook_Actions_Arg values with a Playbook_Actions_Step. The handler constructor stores the
 * SqlHandler through SetSqlHandler. GetField supplies the two argument columns and the step
 * column. BindRecord turns each record read into an ActionArgType, and GetDictionary gives the
 * matching dictionary type.
 */
using System;
namespace Server.Sql.Specific
{
    using System.Data.Common;

    using Server.Sql.Object;
    using Server.Sql.Table;

    [Serializable]
    public class ActionArgType : SqlObject
    {
        /// <summary>
        /// first and second receive the values of the idPlaybook_Action_Arg1 and
        /// idPlaybook_Action_Arg2 columns, and step receives idPlaybook_Action_Step, in the order
        /// BindRecord reads them.
        /// </summary>
        public Playbook_Actions_Arg first;
        public Playbook_Actions_Arg second;
        public Playbook_Actions_Step step;
    }

    public class SqlSpecPlaybookAction : SqlTable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SqlSpecPlaybookAction()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sqlHandler"></param>
        public SqlSpecPlaybookAction(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Get TableName.
        /// </summary>
        public override string GetTableName()
        {
            return "Playbook_Actions";
        }

        /// <summary>
        /// Get Field.
        /// </summary>
        public override string GetField()
        {
            string query = " idPlaybook_Action_Arg1";
            query += ", idPlaybook_Action_Arg2";
            query += ", idPlaybook_Action_Step";
            query += " ";

            return query;
        }

        /// <summary>
        /// Get Table Field.
        /// </summary>
        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Bind Sql Database Record in Sql Object.
        /// </summary>
        /// <param name="dbDataRecord"></param>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            ActionArgType actionCuple = new ActionArgType();

            int index = 0;
            // The record is read by position: the Id first, then the three columns in GetField
            // order. The Id passes through Int32 before UInt64, so a negative stored value throws
            // OverflowException instead of wrapping around.
            actionCuple.Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[index++]));
            actionCuple.first = (Playbook_Actions_Arg)Convert.ToInt32(dbDataRecord[index++]);
            actionCuple.second = (Playbook_Actions_Arg)Convert.ToInt32(dbDataRecord[index++]);
            actionCuple.step = (Playbook_Actions_Step)Convert.ToInt32(dbDataRecord[index++]);

            return actionCuple;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryActionArgType();
        }
    }
}
