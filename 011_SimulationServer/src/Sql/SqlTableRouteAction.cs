using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using SimulationServer.Enums;

namespace SimulationServer.Sql
{
	/// <summary>
	/// SQL object
	/// </summary>
	public class SqlRouteAction : SqlObject
	{
		public int IdRouteType;
		public Route_Actions_Type RouteActionType;
		public string Args;
		public int Order;
	}

	/// <summary>
	/// SQLRouteActions table
	/// </summary>
	public class SqlTableRouteAction : SqlTable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SqlTableRouteAction()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='sqlHandler'>
		/// sqlHandler.
		/// </param>
		public SqlTableRouteAction(SqlHandler sqlHandler)
		{
			this.SetSqlHandler(sqlHandler);
		}

		/// <summary>
		/// Get the table name
		/// </summary>
		/// <returns>
		/// tableName
		/// </returns>
		public override string GetTableName()
		{
			return "Route_Actions";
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

			str += ", idRoute_Type";
			str += ", idRoute_Actions_Type";
			str += ", Argument";
			str += ", iOrder";

			str += " FROM " + this.GetTableName();
			// Rows come grouped by route type and, within each, in ascending iOrder, so callers
			// can read actions in sequence.
			str += " ORDER BY idRoute_Type, iOrder ";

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
			SqlRouteAction sqlRouteAction = new SqlRouteAction();

			// The index runs in the same order as the SELECT list; adding or moving a column means
			// changing both places together.
			int i = 0;
			sqlRouteAction.Id = Convert.ToUInt64(Convert.ToInt32(dbDataRecord[i++]));
			sqlRouteAction.IdRouteType = Convert.ToInt32(dbDataRecord[i++]);
			// Any integer is cast to the enum without checking, so a value with no named member
			// still loads.
			sqlRouteAction.RouteActionType = (Route_Actions_Type)Convert.ToInt32(dbDataRecord[i++]);
			// A NULL Argument in the row makes this cast throw.
			sqlRouteAction.Args = (string)dbDataRecord[i++];
			sqlRouteAction.Order = Convert.ToInt32(dbDataRecord[i++]);

			return sqlRouteAction;
		}

		/// <summary>
		/// Gets the dictionary.
		/// </summary>
		/// <returns>The dictionary.</returns>
		public override SqlDictionary GetDictionary ()
		{
			return new SqlDictionary<SqlRouteAction> ();
		}
	}
}
