using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using SimulationServer.Enums;
using Structs = SimulationServer.Structs;
using SimulationServer.Simulation;

namespace SimulationServer.Sql
{
	/// <summary>
	/// SQL object
	/// </summary>
	public class SqlGamePlayerAction : SqlObject
	{
		public int IdGame;
		public int IdFormationItem;
		public int IdPlaybookActions;
		public string Argument1;
		public string Argument2;
		public int Order;
	}

	public class SqlFilterGamePlayerAction : SqlFilter
	{
		public int? IdGame;

		public override string GetFilter ()
		{
			string str = base.GetFilter ();

			if (IdGame.HasValue) {
				// The game id is an int, so joining it into the text cannot add SQL; the clause
				// starts with AND and ends with a space to follow the base filter.
				str += "AND idGame = " +IdGame +" ";
			}
			return str;
		}
	}

	/// <summary>
	/// SQLGamePlayerActions table
	/// </summary>
	public class SqlTableGamePlayerAction : SqlTable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SqlTableGamePlayerAction()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='sqlHandler'>
		/// sqlHandler.
		/// </param>
		public SqlTableGamePlayerAction(SqlHandler sqlHandler)
		{
			this.SetSqlHandler(sqlHandler);
		}

		/// <summary>
		/// Get the table update fields name
		/// </summary>
		/// <returns>
		/// updateField
		/// </returns>
		/// <param name='sqlObject'>
		/// sqlObject
		/// </param>
		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Get the tab of values of the objects in the table
		/// </summary>
		/// <returns>
		/// tabValue
		/// </returns>
		/// <param name='sqlObject'>
		/// sqlObject
		/// </param>
		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Get the table name
		/// </summary>
		/// <returns>
		/// tableName
		/// </returns>
		public override string GetTableName()
		{
			return "Game_Player_Actions";
		}

		/// <summary>
		/// Get the selection query
		/// </summary>
		/// <returns>
		/// selectQuery
		/// </returns>
		/// <param name='sqlFilter'>
		/// sqlFilter
		/// </param>
		protected override string GetSelectQuery(SqlFilter sqlFilter)
		{
			string str = "  SELECT ID";

			str += ", idGame";
			str += ", idFormation_Item";
			str += ", idPlaybook_Actions";
			str += ", Argument1";
			str += ", Argument2";
			str += ", iOrder";

			str += " FROM " + this.GetTableName();
			// The filter text follows WHERE straight away, so sqlFilter must not be null and
			// GetFilter must give a valid condition.
			str += " WHERE " + sqlFilter.GetFilter();
			// Actions come grouped per formation item, each in ascending iOrder, which is the
			// order callers will see.
			str += " ORDER BY idFormation_Item, iOrder ASC ";

			return str;
		}

		/// <summary>
		/// Get fields in table.
		/// </summary>
		/// <returns>The fields in table.</returns>
		public override string GetField ()
		{
			throw new System.NotImplementedException ();
		}

		/// <summary>
		/// Gets the table field.
		/// </summary>
		/// <returns>The table field.</returns>
		public override string GetTableField ()
		{
			return GetField ();
		}

		/// <summary>
		/// Get the list of SQL request to create objects table
		/// </summary>
		/// <returns>
		///	list of create request
		/// </returns>
		/// <param name='sqlObject'>
		/// sqlObject
		/// </param>
		protected override string GetValue (SqlObject sqlObject)
		{
			throw new System.NotImplementedException ();
		}

		/// <summary>
		/// Get the list of SQL request to create objects table
		/// </summary>
		/// <returns>
		///	list of create request
		/// </returns>
		/// <param name='sqlObject'>
		/// sqlObject
		/// </param>
		protected override string GetFieldValue (SqlObject sqlObject)
		{
			throw new System.NotImplementedException ();
		}

		/// <summary>
		/// Bind the result query in a SqlObject
		/// </summary>
		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			SqlGamePlayerAction sqlGamePlayerAction = new SqlGamePlayerAction();

			// Columns are read by position in the order of the SELECT list above; both lists must
			// change together.
			int i = 0;
			sqlGamePlayerAction.Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i++]));
			sqlGamePlayerAction.IdGame  = Convert.ToInt32(dbDataRecord[i++]);
			sqlGamePlayerAction.IdFormationItem  = Convert.ToInt32(dbDataRecord[i++]);
			sqlGamePlayerAction.IdPlaybookActions  = Convert.ToInt32(dbDataRecord[i++]);
			// A NULL argument column makes these string casts throw.
			sqlGamePlayerAction.Argument1 = (string)dbDataRecord[i++];
			sqlGamePlayerAction.Argument2 = (string)dbDataRecord[i++];
			sqlGamePlayerAction.Order = Convert.ToInt32(dbDataRecord[i++]);

			return sqlGamePlayerAction;
		}

		/// <summary>
		/// Gets the dictionary.
		/// </summary>
		/// <returns>The dictionary.</returns>
		public override SqlDictionary GetDictionary ()
		{
			return new SqlDictionary<SqlGamePlayerAction> ();
		}
	}
}
