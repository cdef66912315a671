/*
 * Reads the per-player actions of plays from Game_Player_Actions. SqlFilterGamePlayerAction
 * narrows the rows to one play, one place in the formation, or both, and sorts them so that each
 * player's actions come together and in sequence. SqlSpecGamePlayerAction turns each record into a
 * GamePlayerActionDB, and GetDictionary gives the typed collection they are gathered into.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Specific
{
    /// <summary>
    /// Filters Game_Player_Actions by play and by place in the formation.
    /// </summary>
    public class SqlFilterGamePlayerAction : SqlFilter
    {
        public int? IdGame;
        public int? IdFormationItem;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            // Each set member appends one condition; with IdGame 7 and IdFormationItem 3 the
            // filter gains " AND idGame = 7 " then " AND idFormation_Item = 3 ". With both null,
            // the base filter is returned unchanged.
            if (IdGame != null)
                filter += " AND idGame = " + IdGame + " ";
            if (IdFormationItem != null)
                filter += " AND idFormation_Item = " + IdFormationItem + " ";
            return filter;
        }

        public override string GetOrderBy()
        {
            // Sorting by formation place and then by iOrder keeps each player's actions contiguous
            // and in the order they are played.
            return " idFormation_Item, iOrder ";
        }
    }

    [Serializable()]
    public class SqlDictionaryGamePlayerAction : SqlDictionary<GamePlayerActionDB>
    {
        public SqlDictionaryGamePlayerAction() {}
    }

    /// <summary>
    /// Reads the actions of the players of a play (Game_Player_Actions).
    /// </summary>
    public class SqlSpecGamePlayerAction : SqlTable
    {
        public SqlSpecGamePlayerAction()
        {
        }

        public SqlSpecGamePlayerAction(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Game_Player_Actions";
        }

        public override string GetTableField()
        {
            return " idGame, idFormation_Item, idPlaybook_Actions, Argument1, Argument2, iOrder ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // The first column is read as the row id, then the columns of GetTableField in their
            // listed order.
            int index = 0;
            GamePlayerActionDB action = new GamePlayerActionDB();
            action.ID = Convert.ToInt32(dbDataRecord[index++]);
            action.Id = (ulong)action.ID;
            action.IdGame = Convert.ToInt32(dbDataRecord[index++]);
            action.IdFormationItem = Convert.ToInt32(dbDataRecord[index++]);
            action.IdPlaybookActions = Convert.ToInt32(dbDataRecord[index++]);
            // A NULL argument becomes an empty string, so Arg1 and Arg2 are never null. A non-NULL
            // value must be text, or the string cast throws InvalidCastException.
            action.Arg1 = dbDataRecord.IsDBNull(index) ? string.Empty : (string)dbDataRecord[index];
            // The index is advanced on its own line because the same column is used twice above,
            // once by IsDBNull and once for the value.
            index++;
            action.Arg2 = dbDataRecord.IsDBNull(index) ? string.Empty : (string)dbDataRecord[index];
            index++;
            action.Order = Convert.ToInt32(dbDataRecord[index++]);
            return action;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryGamePlayerAction();
        }
    }
}
