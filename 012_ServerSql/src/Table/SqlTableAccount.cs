/*
 * Maps SqlAccount objects to TableAccount. GetField names nine columns, and GetValue renders
 * insert values in that same order. GetFieldValue renders only the fields that are set, as "column
 * = value" fragments. BindRecord reads a row expecting ID first, followed by the same nine
 * columns. Text goes through Escape before being quoted, and passwords are wrapped in the
 * database's SHA1 function, so the hash is what gets written.
 */
using System.Data.Common;
using System.Collections.Generic;
using MySql.Data.MySqlClient;
using Server.Sql.Object;
using System;

namespace Server.Sql.Table
{
	public class SqlTableAccount : SqlTable
	{
		public SqlTableAccount()
		{
		}

		public SqlTableAccount(SqlHandler sqlHandler)
		{
			SetSqlHandler(sqlHandler);
		}

		public override string GetTableName()
		{
			return ("TableAccount");
		}

		/// <summary>
		/// This order must match GetValue and BindRecord, because values and read-back are both
		/// positional.
		/// </summary>
		public override string GetField()
		{
			string strReturn = "";
			strReturn += "  Email";
			strReturn += ", Password";
			strReturn += ", Cyans";
			strReturn += ", ExtraSlot";
			strReturn += ", Login";
			strReturn += ", IdSponsorship";
			strReturn += ", IdSponsor";
			strReturn += ", Token";
			strReturn += ", FacebookId";
			strReturn += " ";

			return (strReturn);
		}

		public override string GetTableField()
		{
			return (GetField());
		}

		/// <summary>
		/// Null stays null, and concatenating null between quotes yields the empty literal ''.
		/// </summary>
		private static string Escape(string text)
		{
			return (text == null ? null : MySqlHelper.EscapeString(text));
		}

		protected override string GetValue(SqlObject sqlObject)
		{
			SqlAccount sqlAccount = (SqlAccount)sqlObject;

			string strReturn = "";
			strReturn += "  '" + Escape(sqlAccount.Email) + "'";
			// The database computes the hash, so SHA1('secret') writes the hex digest rather than
			// the text.
			strReturn += ", SHA1('" + Escape(sqlAccount.Password) + "')";
			// Unset numbers are written as 0. ExtraSlot gives 1 only when it is true, so null and
			// false both give 0.
			strReturn += ", " + (sqlAccount.Cyans.HasValue ? sqlAccount.Cyans : 0);
			strReturn += ", " + (sqlAccount.ExtraSlot == true ? 1 : 0);
			strReturn += ", '" + Escape(sqlAccount.Login) + "'";
			strReturn += ", " + (sqlAccount.IdSponsorship.HasValue ? sqlAccount.IdSponsorship : 0);
			strReturn += ", " + (sqlAccount.IdSponsor.HasValue ? sqlAccount.IdSponsor : 0);
			strReturn += ", '" + Escape(sqlAccount.Token) + "'";
            strReturn += ", '" + Escape(sqlAccount.FacebookId) + "'";
			strReturn += " ";

			return (strReturn);
		}

		protected override string GetFieldValue(SqlObject sqlObject)
		{
			SqlAccount sqlAccount = (SqlAccount) sqlObject;
			string strReturn = "";

			// Only non-null fields produce a fragment, each beginning with ", ". Cyans and
			// ExtraSlot are quoted, while the sponsor ids are not.
			if (sqlAccount.Email != null)
			{
				strReturn += ",  Email = '" + Escape(sqlAccount.Email) + "'";
			}
			if (sqlAccount.Password != null)
			{
				strReturn += ", Password = SHA1('" + Escape(sqlAccount.Password) + "')";
			}
			if (sqlAccount.Cyans != null)
			{
				strReturn += ", Cyans = '" + sqlAccount.Cyans + "'";
			}
			if (sqlAccount.ExtraSlot != null)
			{
				strReturn += ", ExtraSlot = '" + (sqlAccount.ExtraSlot == true ? 1 : 0) + "'";
			}
			if (sqlAccount.Login != null)
			{
				strReturn += ",  Login = '" + Escape(sqlAccount.Login) + "'";
			}
			if (sqlAccount.IdSponsorship != null)
			{
				strReturn += ",  IdSponsorship = " + sqlAccount.IdSponsorship;
			}
			if (sqlAccount.IdSponsor != null)
			{
				strReturn += ",  IdSponsor = " + sqlAccount.IdSponsor;
			}
			if (sqlAccount.Token != null)
			{
				strReturn += ",  Token = '" + Escape(sqlAccount.Token) + "'";
			}
            if (sqlAccount.FacebookId != null)
            {
                strReturn += ",  FacebookId = '" + Escape(sqlAccount.FacebookId) + "'";
            }
			strReturn += " ";

			return (strReturn);
		}

		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
		    throw(new NotImplementedException());

		}

		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
        throw(new NotImplementedException());

		}

		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			SqlAccount sqlAccount = new SqlAccount();

			int i = 0;
			// ID comes first in the row even though GetField leaves it out; the remaining columns
			// follow GetField's order.
			sqlAccount.Id = Convert.ToUInt32(dbDataRecord[i++]);
			// The string casts need non-NULL columns, because a NULL arrives as DBNull and the
			// cast throws InvalidCastException.
			sqlAccount.Email = (string) dbDataRecord[i++];
			// This reads back the stored SHA1 hash, not the text that was originally written.
			sqlAccount.Password = (string) dbDataRecord[i++];
			sqlAccount.Cyans = Convert.ToUInt32(dbDataRecord[i++]);
			// Any nonzero byte reads as true.
			sqlAccount.ExtraSlot = (Convert.ToByte(dbDataRecord[i++]) == 0 ? false : true);
			sqlAccount.Login = (string) dbDataRecord[i++];
			sqlAccount.IdSponsorship = Convert.ToUInt32(dbDataRecord[i++]);
			sqlAccount.IdSponsor = Convert.ToUInt32(dbDataRecord[i++]);
			sqlAccount.Token = (string) dbDataRecord[i++];
            sqlAccount.FacebookId = (string)dbDataRecord[i++];


			return (sqlAccount);
		}

		public override SqlDictionary GetDictionary()
		{
			return new SqlDictionaryAccount();
		}
	}
}
