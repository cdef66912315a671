/*
 * Maps the InfoTeamMatchModifier table, which links a team to a game, to SqlInfoTeamMatchModifier
 * objects. Inserts use the IdTeam and IdGame columns from GetField, with values in the same order
 * from GetValue, and GetFieldValue yields assignments for only the fields that are set. Reads join
 * each row to its game, that game's formation and the formation's game type, and BindRecord reads
 * the columns back by position. Clearing removes the rows of every team in one world and league.
 */
using Server.Sql.Filter;
using Server.Sql.Object;
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Server.Sql.Table
{
	public class SqlTableInfoTeamMatchModifier : SqlTable
	{
		public SqlTableInfoTeamMatchModifier()
		{
		}

		public SqlTableInfoTeamMatchModifier(SqlHandler sqlHandler)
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
			return "InfoTeamMatchModifier";
		}

		public override string GetField()
		{
			string query;

			query = "  IdTeam";
			query += ", IdGame";
			query += " ";
			return query;
		}

		public override string GetTableField()
		{
			return GetField();
		}

		/// <summary>
		/// Expects an SqlInfoTeamMatchModifier; values are joined in the same order as GetField,
		/// e.g. team 3 and game 12 give '  3, 12 '.
		/// </summary>
		protected override string GetValue(SqlObject sqlObject)
		{
			SqlInfoTeamMatchModifier sqlObj = sqlObject as SqlInfoTeamMatchModifier;
			string query;

			query = "  " + sqlObj.IdTeam;
			query += ", " + sqlObj.IdGame;
			query += " ";
			return query;
		}

		/// <summary>
		/// Column order here must match the positional reads in BindRecord, because a reordering
		/// shifts every later field. The comma-separated FROM list, with its join conditions in
		/// WHERE, drops modifiers whose game, formation or game type has no matching row.
		/// </summary>
		protected override string GetSelectQuery(SqlFilter sqlFilter)
		{
			string query;

			query = @"SELECT";
			query += @" InfoTeamMatchModifier.ID ";
			query += @",InfoTeamMatchModifier.IdTeam ";
			query += @",InfoTeamMatchModifier.IdGame ";

			query += @",Game.Name ";				// Name of Game
			query += @",Formation.CONSTANT";		// Name of Formation
			query += @",Game_Type.ID ";				// Type of Formation
			query += @",Game_Type.idGame_Type_Group ";

			query += @" FROM ";
			query += @" InfoTeamMatchModifier ";
			query += @",Game ";
			query += @",Formation ";
			query += @",Game_Type ";

			query += @" WHERE Game.ID = InfoTeamMatchModifier.IdGame ";			// Join Game
			query += @" AND Formation.ID = Game.idFormation ";					// Join Formation
			query += @" AND Game_Type.ID = Formation.idGame_Type ";				// Join Game_Type
			// The filter text is appended after an AND, so it must continue the join conditions
			// validly.
			query += " AND" + sqlFilter.GetFilter() + " ";
			query += @" ;";

			return query;
		}

		protected override string GetClearTableQuery(ulong idWorld, TypeLeague typeLeague)
		{
			string query;

			// Turns off SQLite automatic indexing for this connection, then deletes the rows whose
			// team belongs to the given world and league; the league is written as its byte value.
			query = @"PRAGMA automatic_index = 0 ;";
			query += @" DELETE FROM " + GetTableName();
			query += @" WHERE " + @"InfoTeamMatchModifier.IdTeam ";
			query += @" IN (SELECT ID FROM TableTeam ";
			query += @" WHERE TableTeam.IdWorld = " + idWorld;
			query += @" AND TableTeam.TypeLeague = " + (byte)typeLeague + ")";
			query += @" ;";

			return query;
		}

		protected override string GetFieldValue(SqlObject sqlObject)
		{
			SqlInfoTeamMatchModifier sqlObj = sqlObject as SqlInfoTeamMatchModifier;
			string retVal = "";

			// Each set field adds an assignment led by a comma, so the result starts with ', '
			// whenever any field is set and is a single space when none is.
			if (sqlObj.IdTeam != null)
				retVal += ", IdTeam = " + sqlObj.IdTeam;
			if (sqlObj.IdGame != null)
				retVal += ", IdGame = " + sqlObj.IdGame;
			retVal += " ";
			return retVal;
		}

		public override SqlObject BindRecord(DbDataRecord dbDataRecord)
		{
			SqlInfoTeamMatchModifier sqlObj	= new SqlInfoTeamMatchModifier() ;
			int field = 0;

			sqlObj.Id							= System.Convert.ToUInt64(dbDataRecord[field++]);
			sqlObj.IdTeam						= System.Convert.ToUInt32(dbDataRecord[field++]);
			sqlObj.IdGame						= System.Convert.ToUInt32(dbDataRecord[field++]);

			// Game name and formation name are cast straight to string, so a NULL in either column
			// throws.
			sqlObj.Name							= (string)dbDataRecord[field++];
			sqlObj.FormationName				= (string)dbDataRecord[field++];
			sqlObj.TypeGame						= (TypeGame)System.Convert.ToInt32(dbDataRecord[field++]);
			sqlObj.TypeGameGroup				= (TypeGameGroup)System.Convert.ToInt32(dbDataRecord[field++]);
			return sqlObj;
		}

		public override SqlDictionary GetDictionary()
		{
			return new SqlDictionaryInfoTeamMatchModifier();
		}

	}
}
