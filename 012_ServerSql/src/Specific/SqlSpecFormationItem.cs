/*
 * Reads the player positions of formations from Formation_Item. SqlSpecFormationItem names the
 * table and its columns and turns each record into a FormationItemDB. SqlFilterFormationItem
 * narrows the rows to one formation, and GetDictionary supplies the typed collection the rows are
 * gathered into.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Specific
{
    /// <summary>
    /// Filters Formation_Item by formation.
    /// </summary>
    public class SqlFilterFormationItem : SqlFilter
    {
        public int? FormationID;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            // A null FormationID leaves the base filter unchanged, so the items of every formation
            // come back; FormationID 12 appends " AND idFormation = 12 ".
            if (FormationID != null)
                filter += " AND idFormation = " + FormationID + " ";
            return filter;
        }
    }

    [Serializable()]
    public class SqlDictionaryFormationItem : SqlDictionary<FormationItemDB>
    {
        public SqlDictionaryFormationItem() {}
    }

    /// <summary>
    /// Reads the places of the players of a formation (Formation_Item).
    /// </summary>
    public class SqlSpecFormationItem : SqlTable
    {
        public SqlSpecFormationItem()
        {
        }

        public SqlSpecFormationItem(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Formation_Item";
        }

        public override string GetTableField()
        {
            return " idFormation, idPlayer_Type, iNumber, X, Y ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // The record's first column is read as the row id, then the columns of GetTableField
            // in their listed order; a change to that list needs the same change to these reads.
            int index = 0;
            FormationItemDB formationItem = new FormationItemDB();
            formationItem.ID = Convert.ToInt32(dbDataRecord[index++]);
            // The id is kept twice, as the int ID and as SqlObject's ulong Id.
            formationItem.Id = (ulong)formationItem.ID;
            formationItem.IdFormation = Convert.ToInt32(dbDataRecord[index++]);
            // The stored number is cast without a check, so a number outside Player_Type gives an
            // unnamed enum value rather than an error.
            formationItem.PlayerType = (Player_Type)Convert.ToInt32(dbDataRecord[index++]);
            formationItem.Number = Convert.ToInt32(dbDataRecord[index++]);
            formationItem.X = Convert.ToDouble(dbDataRecord[index++]);
            formationItem.Y = Convert.ToDouble(dbDataRecord[index++]);
            return formationItem;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryFormationItem();
        }
    }
}
