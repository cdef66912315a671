/*
 * Maps rows of the StatAction table, each of which ties a value of one stat type to a stat player,
 * a stat game and a second. GetValue writes every field in GetField order. GetFieldValue writes
 * only the fields that are set, so an object with some fields left null yields assignments for the
 * rest only. BindRecord reads the columns by fixed index, with the ID first.
 */
using System;
using System.Data.Common;
using System.Globalization;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    ///     Table of Action statistics
    /// </summary>
    public class SqlTableStatAction : SqlTable
    {
        public SqlTableStatAction() {}

        /// <summary>
        /// Only this constructor attaches a handler through SetSqlHandler.
        /// </summary>
        public SqlTableStatAction(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "StatAction";
        }

        public override string GetField()
        {
            string querry = "" +
                            "  IdStatPlayer " +
                            ", IdTypeStat " +
                            ", Value " +
                            ", IdStatGame " +
                            ", Second " +
                            " ";
            return querry;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// Value is formatted with the invariant culture, so 2.5 is written as 2.5 and never as
        /// 2,5, which SQL would read as two separate values.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    sqlStatAction = (SqlStatAction) sqlObject;
            string querry        = "" +
                                   "  " + sqlStatAction.IdStatPlayer;
            querry += ", " + sqlStatAction.IdTypeStat;
            querry += ", " + Convert.ToString(sqlStatAction.Value, CultureInfo.InvariantCulture);
            querry += ", " + sqlStatAction.IdStatGame;
            querry += ", " + sqlStatAction.Second;
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Each non-null field adds one assignment that starts with a comma. With only Second = 30
        /// set, the result is ", Second    = 30 ". If every field is null, the result is a single
        /// space.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    sqlStatAction = (SqlStatAction) sqlObject;
            string querry        = ""
                ;
            if (sqlStatAction.IdStatPlayer != null)
            {
                querry += ", IdStatPlayer    = " + sqlStatAction.IdStatPlayer;
            }
            if (sqlStatAction.IdTypeStat != null)
            {
                querry += ", IdTypeStat  = " + sqlStatAction.IdTypeStat;
            }
            if (sqlStatAction.Value != null)
            {
                querry += ", Value    = " + Convert.ToString(sqlStatAction.Value, CultureInfo.InvariantCulture);
            }
            if (sqlStatAction.IdStatGame != null)
            {
                querry += ", IdStatGame    = " + sqlStatAction.IdStatGame;
            }
            if (sqlStatAction.Second != null)
            {
                querry += ", Second    = " + sqlStatAction.Second;
            }
            querry += " ";
            return querry;
        }

        /// <summary>
        /// Columns are read by fixed indexes 0 to 5. IdTypeStat must fit a byte and Second an
        /// unsigned 16-bit value, or Convert throws OverflowException. Second is then widened to
        /// uint?.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            return new SqlStatAction
            {
                    Id              = Convert.ToUInt64(dbDataRecord[0]),
                    IdStatPlayer    = Convert.ToUInt64(dbDataRecord[1]),
                    IdTypeStat      = Convert.ToByte(dbDataRecord[2]),
                    Value           = Convert.ToSingle(dbDataRecord[3]),
                    IdStatGame      = Convert.ToUInt64(dbDataRecord[4]),
                    Second          = (uint?)Convert.ToUInt16(dbDataRecord[5])

            };
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatAction();
        }
    }
}
