/*
 * Maps SqlTransfert objects to the TableTransfert table for the SqlTable query builders. The
 * insert column list, the qualified select list, the value string and BindRecord keep one order of
 * thirteen columns, and BindRecord reads ID first because the base SELECT puts it there. Inserts
 * write 0 for unset draft fields, one-row updates write only the properties that are set, and the
 * batched-update lists are null.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;
using Server.Tool;

namespace Server.Sql.Table
{
    public class SqlTableTransfert : SqlTable
    {
        public SqlTableTransfert()
        {
        }

        /// <summary>
        /// Ready for queries at once; the parameterless form needs SetSqlHandler before any query.
        /// </summary>
        public SqlTableTransfert(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        /// <summary>
        /// Returns null, so Update&lt;T&gt; on this table logs an error for a non-empty dictionary
        /// and returns false.
        /// </summary>
        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            return null;
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            return null;
        }

        public override string GetTableName()
        {
            return "TableTransfert";
        }

        /// <summary>
        /// Insert column list; GetValue emits its values in this order.
        /// </summary>
        public override string GetField()
        {
            string fields = "  IdTeam ";
            fields += ", IdPlayer ";
            fields += ", IsOffer ";
            fields += ", DraftTurnMain ";
            fields += ", DraftTurnOption ";
            fields += ", DraftTurnOptionValue ";
            fields += ", DraftPlayerMain ";
            fields += ", DraftPlayerMainIdPlayer ";
            fields += ", DraftPlayerOption ";
            fields += ", DraftPlayerOptionValue ";
            fields += ", DraftPlayerOptionValueIdPlayer ";
            fields += ", ChoiceTurnPlayer ";
            fields += ", IdWorld ";
            fields += " ";

            return fields;
        }

        /// <summary>
        /// Select columns qualified with the table name, read back by BindRecord at indexes 1 to 13
        /// after ID.
        /// </summary>
        public override string GetTableField()
        {
            string fields = "  TableTransfert.IdTeam ";
            fields += ", TableTransfert.IdPlayer ";
            fields += ", TableTransfert.IsOffer ";
            fields += ", TableTransfert.DraftTurnMain ";
            fields += ", TableTransfert.DraftTurnOption ";
            fields += ", TableTransfert.DraftTurnOptionValue ";
            fields += ", TableTransfert.DraftPlayerMain ";
            fields += ", TableTransfert.DraftPlayerMainIdPlayer ";
            fields += ", TableTransfert.DraftPlayerOption ";
            fields += ", TableTransfert.DraftPlayerOptionValue ";
            fields += ", TableTransfert.DraftPlayerOptionValueIdPlayer ";
            fields += ", TableTransfert.ChoiceTurnPlayer ";
            fields += ", TableTransfert.IdWorld ";
            fields += " ";

            return fields;
        }

        /// <summary>
        /// Enum fields are cast to int so they are written as numbers rather than enum names; unset
        /// draft fields become 0, and IsOffer goes through Convert.ToInt32, so true is written as
        /// 1.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var sqlTransfert = (SqlTransfert)sqlObject;

            string values = "  " + sqlTransfert.IdTeam;
            values += ", " + sqlTransfert.IdPlayer;
            values += ", " + Convert.ToInt32(sqlTransfert.IsOffer);
            values += ", " + (sqlTransfert.DraftTurnMain ?? 0);
            values += ", " + (int)(sqlTransfert.DraftTurnOption ?? 0);
            values += ", " + (sqlTransfert.DraftTurnOptionValue ?? 0);
            values += ", " + (int)(sqlTransfert.DraftPlayerMain ?? 0);
            values += ", " + (sqlTransfert.DraftPlayerMainIdPlayer ?? 0);
            values += ", " + (int)(sqlTransfert.DraftPlayerOption ?? 0);
            values += ", " + (int)(sqlTransfert.DraftPlayerOptionValue ?? 0);
            values += ", " + (sqlTransfert.DraftPlayerOptionValueIdPlayer ?? 0);
            values += ", " + (int)(sqlTransfert.ChoiceTurnPlayer ?? 0);

            // IdWorld has no default: reading Value while it is unset throws, and Insert logs that
            // and returns false.
            values += ", " + (uint)sqlTransfert.IdWorld.Value;

            values += " ";

            return values;
        }

        /// <summary>
        /// Builds the SET list for GetUpdateQuery: each property that is set adds ", Column =
        /// value", so the result starts with the comma that method strips. Example: IdTeam 3 and
        /// IsOffer true give ", IdTeam    = 3, IsOffer    = 1 ". With nothing set the result is "
        /// ", which GetUpdateQuery rejects.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var sqlTransfert = (SqlTransfert)sqlObject;

            string fieldValue = "";

            if (sqlTransfert.IdTeam != null)
            {
                fieldValue = fieldValue + ", IdTeam    = " + sqlTransfert.IdTeam;
            }

            if (sqlTransfert.IdPlayer != null)
            {
                fieldValue = fieldValue + ", IdPlayer  = " + sqlTransfert.IdPlayer;
            }

            if (sqlTransfert.IsOffer != null)
            {
                fieldValue = fieldValue + ", IsOffer    = " + Convert.ToInt32(sqlTransfert.IsOffer);
            }

            if (sqlTransfert.DraftTurnMain != null)
            {
                fieldValue = fieldValue + ", DraftTurnMain    = " + sqlTransfert.DraftTurnMain;
            }

            if (sqlTransfert.DraftTurnOption != null)
            {
                fieldValue = fieldValue + ", DraftTurnOption    = " + (int)sqlTransfert.DraftTurnOption;
            }

            if (sqlTransfert.DraftTurnOptionValue != null)
            {
                fieldValue = fieldValue + ", DraftTurnOptionValue    = " + sqlTransfert.DraftTurnOptionValue;
            }

            if (sqlTransfert.DraftPlayerMain != null)
            {
                fieldValue = fieldValue + ", DraftPlayerMain    = " + (int)sqlTransfert.DraftPlayerMain;
            }

            if (sqlTransfert.DraftPlayerMainIdPlayer != null)
            {
                fieldValue = fieldValue + ", DraftPlayerMainIdPlayer    = " + sqlTransfert.DraftPlayerMainIdPlayer;
            }

            if (sqlTransfert.DraftPlayerOption != null)
            {
                fieldValue = fieldValue + ", DraftPlayerOption    = " + (int)sqlTransfert.DraftPlayerOption;
            }

            if (sqlTransfert.DraftPlayerOptionValue != null)
            {
                fieldValue = fieldValue + ", DraftPlayerOptionValue    = " + (int)sqlTransfert.DraftPlayerOptionValue;
            }

            if (sqlTransfert.DraftPlayerOptionValueIdPlayer != null)
            {
                fieldValue = fieldValue + ", DraftPlayerOptionValueIdPlayer    = " + sqlTransfert.DraftPlayerOptionValueIdPlayer;
            }

            if (sqlTransfert.ChoiceTurnPlayer != null)
            {
                fieldValue = fieldValue + ", ChoiceTurnPlayer    = " + (int)sqlTransfert.ChoiceTurnPlayer;
            }

            if (sqlTransfert.IdWorld != null)
            {
                fieldValue = fieldValue + ", IdWorld  = " + sqlTransfert.IdWorld;
            }

            fieldValue += " ";

            return fieldValue;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            int i = 0;
            return BindRecord(dbDataRecord, new SqlTransfert(), ref i);
        }
        /// <summary>
        /// Reads columns by position from i, which sits on the ID column at the start and ends 14
        /// further on; passing i by ref and an existing object lets a caller bind this block inside
        /// a wider row and carry on after it. A DBNull in any column fails its Convert call, which
        /// stops the read in BuildDictionaryFromReader.
        /// </summary>
        public virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlTransfert sqlTransfert, ref int i)
        {
            sqlTransfert.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlTransfert.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            sqlTransfert.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            // IsOffer may arrive as a bool or as a number depending on the provider; the type is
            // checked before i moves on, and a number above 0 counts as true.
            sqlTransfert.IsOffer = dbDataRecord[i].GetType() == typeof(bool) ? Convert.ToBoolean(dbDataRecord[i++]) : Convert.ToSByte(dbDataRecord[i++]) > 0;
            sqlTransfert.DraftTurnMain = Convert.ToUInt32(dbDataRecord[i++]);
            sqlTransfert.DraftTurnOption = (TransfertOption)Convert.ToByte(dbDataRecord[i++]);
            sqlTransfert.DraftTurnOptionValue = Convert.ToUInt32(dbDataRecord[i++]);
            sqlTransfert.DraftPlayerMain = (Player_Type)Convert.ToByte(dbDataRecord[i++]);
            sqlTransfert.DraftPlayerMainIdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            sqlTransfert.DraftPlayerOption = (TransfertOption)Convert.ToByte(dbDataRecord[i++]);
            sqlTransfert.DraftPlayerOptionValue = (Player_Type)Convert.ToByte(dbDataRecord[i++]);
            sqlTransfert.DraftPlayerOptionValueIdPlayer = Convert.ToUInt64(dbDataRecord[i++]);
            sqlTransfert.ChoiceTurnPlayer = (TransfertOption)Convert.ToByte(dbDataRecord[i++]);
            sqlTransfert.IdWorld = Convert.ToUInt32(dbDataRecord[i++]);

            return sqlTransfert;
        }


        /// <summary>
        /// The empty typed dictionary that Select fills through BindRecord.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryTransfert() ;
        }
    }
}
