/*
 * Shared query and row-binding logic for tables whose rows join to Game, Formation and Game_Type,
 * with each subclass supplying its own table name and columns.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;

namespace Server.Sql.Join
{
    public abstract class SqlTableJoinGameInfo : SqlTable
    {
        protected virtual SqlObject BindRecord(DbDataRecord dbDataRecord, SqlJoinGameInfo sqlGameInfo, int i)
        {
            // Reads five consecutive columns starting at i, so i = 3 reads columns 3 to 7; the
            // string casts throw if a name column holds NULL.
            sqlGameInfo.Name = (string)dbDataRecord[i++];
            sqlGameInfo.FormationName = (string)dbDataRecord[i++];
            sqlGameInfo.TypeGame = (TypeGame)Convert.ToInt32(dbDataRecord[i++]);
            sqlGameInfo.TypeGameGroup = (TypeGameGroup)Convert.ToInt32(dbDataRecord[i++]);
            sqlGameInfo.IdFormation = Convert.ToInt32(dbDataRecord[i++]);

            return sqlGameInfo;
        }

        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // This column order fixes the indexes both BindRecord methods read: ID first, then the
            // subclass columns, then the five joined columns.
            string strQuery = @"SELECT " + GetTableName() + ".ID,";
            strQuery += GetTableField();
            strQuery += @",Game.Name ";
            strQuery += @",Formation.CONSTANT ";
            strQuery += @",Game_Type.ID ";
            strQuery += @",Game_Type.idGame_Type_Group ";
            strQuery += @",Formation.ID ";
            strQuery += @" FROM " + GetTableName();
            strQuery += @",Game ";
            strQuery += @",Formation ";
            strQuery += @",Game_Type ";
            strQuery += @" WHERE Game.ID = " + GetTableName() + ".IdGame ";
            strQuery += @" AND Formation.ID = Game.idFormation ";
            strQuery += @" AND Game_Type.ID = Formation.idGame_Type ";
            // The filter text is appended directly after AND, so sqlFilter must not be null and
            // GetFilter must return a condition that starts with its own space.
            strQuery += @" AND" + sqlFilter.GetFilter() + " ";
            strQuery += @" ;";

            return strQuery;
        }
    }
}
