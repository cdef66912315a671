/*
 * Maps SqlInfoChatMessage objects to the InfoChatMessage table, which has one written column,
 * MessageId. GetValue and GetFieldValue both render that column. BindRecord expects the row's ID
 * at position 0 and MessageId at position 1. GetDictionary returns the generic SqlDictionary typed
 * for SqlInfoChatMessage.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;
using Server.Sql.Filter;
using System;

namespace Server.Sql.Table
{
	public class SqlTableInfoChatMessage : SqlTable
	{
        public SqlTableInfoChatMessage()
		{
		}
		
		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
        throw(new NotImplementedException());
		}
		
		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
        throw(new NotImplementedException());
		}
		
	public SqlTableInfoChatMessage(SqlHandler sqlHandler)
		{
			SetSqlHandler(sqlHandler);
		}

		public override string GetTableName()
		{
			return ("InfoChatMessage");
		}

		public override string GetField()
		{
			string strReturn = "";
			strReturn += "  MessageId";
			strReturn += " ";

			return (strReturn);
		}

		public override string GetTableField()
		{
			return (GetField());
		}

		protected override string GetValue(SqlObject sqlObject)
		{
			SqlInfoChatMessage sqlMessage = (SqlInfoChatMessage)sqlObject;

			string strReturn = "  " + sqlMessage.MessageId;
			strReturn += " ";

			return (strReturn);
		}

		protected override string GetFieldValue(SqlObject sqlObject)
		{
			SqlInfoChatMessage sqlMessage = (SqlInfoChatMessage)sqlObject;
			string strReturn = "";

			// MessageId is written without a null check, so this fragment is always present,
			// unlike the optional fragments of other tables.
			strReturn += ", MessageId = " + sqlMessage.MessageId;


			strReturn += " ";

			return (strReturn);
		}

		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			// Both values go through Convert.ToUInt64, so a negative or non-numeric column throws
			// rather than wrapping.
			return new SqlInfoChatMessage()
			{
				Id  = Convert.ToUInt64(dbDataRecord[0]),
				MessageId = Convert.ToUInt64(dbDataRecord[1])

			};
		}

		public override SqlDictionary GetDictionary()
		{
			return new SqlDictionary<SqlInfoChatMessage>();
		}
	}
}
