/*
 * Maps the StatGame table, which ties a quarter id to local and visitor game ids and progression
 * values, to SqlStatGame objects. Inserts and updates write those five columns. The select joins
 * each row through its quarter to the match, so it also reads the teams, season, week and match
 * type. BindRecord then reads the columns by position and turns the stored week and match type
 * into a TypeDay.
 */
using Server.Sql.Filter;
using Server.Sql.Object;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Server.Sql.Table
{
	public class SqlTableStatGame : SqlTable
	{
		public SqlTableStatGame()
		{
		}

		public SqlTableStatGame(SqlHandler sqlHandler)
		{
			SetSqlHandler(sqlHandler);
		}

		public override List<string> GetUpdateField(SqlObject sqlObject)
		{
			throw new NotImplementedException();
		}

		public override List<string> GetUpdateValue(SqlObject sqlObject)
		{
			throw new NotImplementedException();
		}

		public override string GetTableName()
		{
			return "StatGame";
		}

		public override string GetField()
		{
			string retVal;

			retVal = "  IdStatQuarter ";
			retVal += ", IdGameLocal ";
			retVal += ", IdGameVisitor ";
			retVal += ", ProgressionLocal ";
			retVal += ", ProgressionVisitor ";
			retVal += " ";
			return retVal;
		}

		public override string GetTableField()
		{
			return GetField();
		}

		protected override string GetValue(SqlObject sqlObject)
		{
			// A direct cast, so passing any other SqlObject type throws InvalidCastException.
			SqlStatGame sqlObj = (SqlStatGame)sqlObject;
			string retVal;

			retVal = "  "  + sqlObj.IdStatQuarter;
			retVal += ", " + sqlObj.IdGameLocal;
			retVal += ", " + sqlObj.IdGameVisitor;
			// Progression values are formatted with the invariant culture so the decimal separator
			// is a period whatever the server locale, e.g. 0.5 stays 0.5 rather than 0,5.
			retVal += ", " + Convert.ToString(sqlObj.ProgressionLocal, System.Globalization.CultureInfo.InvariantCulture);
			retVal += ", " + Convert.ToString(sqlObj.ProgressionVisitor, System.Globalization.CultureInfo.InvariantCulture);
			retVal += " ";
			return retVal;
		}

		protected override string GetFieldValue(SqlObject sqlObject)
		{
			SqlStatGame sqlObj = (SqlStatGame)sqlObject;
			string retVal = "";

			// Only set fields produce an assignment, each led by a comma; with none set the result
			// is a single space.
			if (sqlObj.IdStatQuarter != null)
				retVal += ", IdStatQuarter  = " + sqlObj.IdStatQuarter;
			if (sqlObj.IdGameLocal != null)
				retVal += ", IdGameLocal  = " + sqlObj.IdGameLocal;
			if (sqlObj.IdGameVisitor != null)
				retVal += ", IdGameVisitor  = " + sqlObj.IdGameVisitor;
			if (sqlObj.ProgressionLocal != null)
				retVal += ", ProgressionLocal  = " + Convert.ToString(sqlObj.ProgressionLocal, System.Globalization.CultureInfo.InvariantCulture);
			if (sqlObj.ProgressionVisitor != null)
				retVal += ", ProgressionVisitor  = " + Convert.ToString(sqlObj.ProgressionVisitor, System.Globalization.CultureInfo.InvariantCulture);
			retVal += " ";
			return retVal;
		}

		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			SqlStatGame sqlObj		= new SqlStatGame();

			int field = 0;
			// Reads must follow the column order of GetSelectQuery: the ID, five StatGame columns,
			// then the match's two teams, season, week and type.
			sqlObj.Id								= System.Convert.ToUInt64(dbDataRecord[field++]);
			sqlObj.IdStatQuarter					= System.Convert.ToUInt64(dbDataRecord[field++]);
			sqlObj.IdGameLocal						= System.Convert.ToInt32(dbDataRecord[field++]);
			sqlObj.IdGameVisitor					= System.Convert.ToInt32(dbDataRecord[field++]);
			sqlObj.ProgressionLocal					= System.Convert.ToSingle(dbDataRecord[field++]);
			sqlObj.ProgressionVisitor				= System.Convert.ToSingle(dbDataRecord[field++]);
			sqlObj.IdTeamLocal						= System.Convert.ToUInt32(dbDataRecord[field++]);
			sqlObj.IdTeamVisitor					= System.Convert.ToUInt32(dbDataRecord[field++]);
			sqlObj.Season							= System.Convert.ToUInt16(dbDataRecord[field++]);

			byte week								= System.Convert.ToByte(dbDataRecord[field++]);
			TypeMatch typeMatch						= (TypeMatch)System.Convert.ToByte(dbDataRecord[field++]);

			// The stored week is moved into TypeDay by an offset that depends on the match type.
			// Pre-season adds 5, so week 1 becomes TypeDay value 6; regular season and any other
			// type add 7, so week 1 becomes 8.
			switch (typeMatch)
			{
				case TypeMatch.PRE_SEASON:
					sqlObj.Week = ((TypeDay)(week + 5));
					break;

				case TypeMatch.REGULAR_SEASON:
				default:
					sqlObj.Week = ((TypeDay)(week + 7));
					break;
			}

			return sqlObj;
		}

		protected override string GetSelectQuery(SqlFilter sqlFilter)
		{
			string query = string.Empty;
			query += "  SELECT";
			query += "  StatGame.ID";
			query += ", StatGame.IdStatQuarter";
			query += ", StatGame.IdGameLocal";
			query += ", StatGame.IdGameVisitor";
			query += ", StatGame.ProgressionLocal";
			query += ", StatGame.ProgressionVisitor";
			query += ", StatMatch.IdTeamLocal";
			query += ", StatMatch.IdTeamVisitor";
			query += ", StatMatch.Season";
			query += ", StatMatch.Week";
			query += ", StatMatch.TypeMatch";

			query += " FROM StatGame";
			// StatGame joins StatQuarter and then StatMatch through the quarter, so rows with no
			// matching quarter or match are left out.
			query += " JOIN StatQuarter ON StatGame.IdStatQuarter \t= StatQuarter.ID";
			query += " JOIN StatMatch \tON StatQuarter.IdStatMatch \t= StatMatch.ID";

			// The filter text follows WHERE directly and there is no ORDER BY, so row order is
			// left to the database.
			query += " WHERE " + sqlFilter.GetFilter();
			return query;
		}

		public override SqlDictionary GetDictionary()
		{
			return new SqlDictionaryStatGame();
		}

	}
}
