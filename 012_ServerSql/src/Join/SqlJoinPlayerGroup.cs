using System;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    /// <summary>
    /// Joins Player_Type on the player's type and binds its group (QB, OL, DB, K...) onto the
    /// SqlPlayerJoin; a player whose type has no row keeps the undefined group.
    /// </summary>
    public class SqlJoinPlayerGroup : ISqlJoinPlayer
    {
        public string GetTableName()
        {
            return "Player_Type";
        }

        public string GetJoin(string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            return " LEFT JOIN Player_Type ON Player_Type.ID = TablePlayer.IdPlayerType";
        }

        public string GetField()
        {
            return ", Player_Type.IdPlayer_Type_Group ";
        }

        public string GetTableField()
        {
            return GetField();
        }

        public SqlObject BindRecord(DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            SqlPlayerJoin player = sqlPlayer as SqlPlayerJoin;
            if (player != null && !dbDataRecord.IsDBNull(i))
            {
                player.TypePlayerGroup = (TypePlayerGroup)Convert.ToByte(dbDataRecord[i]);
            }
            i++;
            return sqlPlayer as SqlObject;
        }
    }
}
