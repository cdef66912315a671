/*
 * Maps SqlAccount onto TableAccount using only the account ID. It names no columns and supplies a
 * blank value list. GetFieldValue builds an "ID = SHA1(...)" fragment from the object's Id, and
 * BindRecord copies just the row's first column into Id.
 */
using System.Data.Common;
using System.Collections.Generic;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableEncriptedAccount : SqlTable
	{
        public SqlTableEncriptedAccount()
		{
		}

		public SqlTableEncriptedAccount(SqlHandler sqlHandler)
		{
			SetSqlHandler(sqlHandler);
		}

		public override string GetTableName()
		{
			return ("TableAccount");
		}

		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
            throw (new System.NotImplementedException());
		}

		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
            throw (new System.NotImplementedException());
		}

		public override string GetField()
		{
			string strReturn = " ";
			return (strReturn);
		}

		public override string GetTableField()
		{
			return (GetField());
		}

		protected override string GetValue(SqlObject sqlObject)
		{
			SqlAccount sqlAccount = (SqlAccount) sqlObject;
			string strReturn = " ";
			return (strReturn);
		}

		protected override string GetFieldValue(SqlObject sqlObject)
		{
			SqlAccount sqlAccount = (SqlAccount) sqlObject;
			// The hash is taken of Id's decimal text, so Id 42 gives " ID = SHA1('42') ". Unlike
			// the other tables' fragments, this one has no leading comma.
			string strReturn = " ID = SHA1('" + sqlAccount.Id + "') ";
			return (strReturn);
		}

		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			SqlAccount sqlAccount = new SqlAccount();

			sqlAccount.Id = System.Convert.ToUInt32(dbDataRecord[0]);

			return (sqlAccount);
		}

		public override SqlDictionary GetDictionary()
		{
			return new SqlDictionaryAccount();
		}


	}
}
