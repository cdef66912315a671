/*
 * Adds the player table's columns to a draft round query and binds them into the player part of a
 * draft round join result.
 */
using System;
using System.Data.Common;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Join
{
    public class SqlJoinPlayer : SqlTablePlayer, ISqlJoinDraft
    {
        public string GetJoin(string tableName)
        {
            switch (tableName)
            {
                case "TableDraftRound":
                    return string.Empty;
                default:
                    throw new Exception("Bad join on TableDraftRound");
            }
        }

        public override string GetField()
        {
            var strReturn = ", " + GetTableName() + ".ID, ";
            strReturn += GetTableField();
            return strReturn;
        }

        public SqlObject BindRecord(DbDataRecord dbDataRecord, SqlDraftRoundJoin sqlDraftRoundJoin, ref int i)
        {
            var sqlPlayer = new SqlPlayer();
            // When the column at i is null, no player is added and the index moves on by 58
            // without reading, so later joins do not start at this column.
            if (!dbDataRecord.IsDBNull(i))
            {
                base.BindRecord(dbDataRecord, sqlPlayer, ref i);
                sqlDraftRoundJoin.AddJoin(sqlPlayer);
            }
            else i += 58;

            return sqlDraftRoundJoin;
        }
    }
}
