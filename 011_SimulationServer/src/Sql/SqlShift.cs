using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using SimulationServer.Enums;
using Structs = SimulationServer.Structs;

namespace SimulationServer.Sql
{
	/// <summary>
	/// SQL object
	/// </summary>
	public class SqlShift : SqlObject
	{
		/// <summary>
		/// Shift name
		/// </summary>
		public string Name;
		/// <summary>
		/// Pos X
		/// </summary>
		public double X;
		/// <summary>
		/// Pos Y
		/// </summary>
		public double Y;
	}

	/// <summary>
	/// SQLShift table
	/// </summary>
	public class SqlTableShift : SqlTable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SqlTableShift()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name='sqlHandler'>
		/// sqlHandler.
		/// </param>
		public SqlTableShift(SqlHandler sqlHandler)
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
			return "Parameter_Shift";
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
		/// Get fields in table.
		/// </summary>
		/// <returns>The fields in table.</returns>
		public override string GetField ()
		{
			// The leading spaces and the trailing space keep the list from running into the SQL
			// text placed around it.
			string str = "  CONSTANT";

			str += ", X";
			str += ", Y";

			str += " ";

			return str;
		}

		/// <summary>
		/// Gets the table field.
		/// </summary>
		/// <returns>The table field.</returns>
		public override string GetTableField ()
		{
			// Same column list as GetField, so both stay in step with any column added there.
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
			// Columns are read by position: the id, then the name, X and Y, so the select must
			// return them in that order.
			SqlShift sqlShift = new SqlShift {
				Id = Convert.ToUInt64 (Convert.ToInt32(dbDataRecord [0])),
				Name = (string)dbDataRecord [1],
				X = Convert.ToDouble (dbDataRecord [2]),
				Y = Convert.ToDouble (dbDataRecord [3])
			};

			return sqlShift;
		}

		/// <summary>
		/// Gets the dictionary.
		/// </summary>
		/// <returns>The dictionary.</returns>
		public override SqlDictionary GetDictionary ()
		{
			return new SqlDictionary<SqlShift> ();
		}
	}
}
