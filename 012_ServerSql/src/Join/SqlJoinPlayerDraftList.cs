/*
 * Adds draft-list rows to a player query through a LEFT JOIN, reusing the base table's field list
 * and reader. BindRecord attaches a SqlInfoDraftTeamPlayer only when the row exists.
 */
using System;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using MySql.Data.Common;

namespace Server.Sql.Join
{
    public class SqlJoinPlayerDraftList : SqlTableInfoDraftTeamPlayer, ISqlJoinPlayer
    {
        public string GetJoin (string tableName)
        {
            if (tableName != "TablePlayer")
            {
                throw new Exception("Bad join on TablePlayer");
            }
            var str = " LEFT JOIN " + GetTableName ();
            str += " ON " + GetTableName () + ".IdPlayer = TablePlayer.ID";

            return str;
        }

        public override string GetTableField ()
        {
            // The ID column comes first so that BindRecord can test it for null before reading the
            // rest.
            string query = ", " + GetTableName () + ".ID, ";
            query += base.GetTableField ();

            return query;
        }

        public SqlObject BindRecord (DbDataRecord dbDataRecord, IObjectJoin sqlPlayer, ref int i)
        {
            var infoDraftTeamPlayer = new SqlInfoDraftTeamPlayer ();

            if (!dbDataRecord.IsDBNull(i))
            {
                base.BindRecord(dbDataRecord, infoDraftTeamPlayer, ref i);
                sqlPlayer.AddJoin(infoDraftTeamPlayer);
            } else {
                // Skips the 5 columns GetTableField adds, keeping i aligned for the next join.
                i += 5;
            }

            return sqlPlayer as SqlObject ;
        }
    }
}
