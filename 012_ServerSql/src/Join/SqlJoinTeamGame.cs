/*
 * Maps the TableTeamGame table, which links teams to games, onto SqlFullTeamGame. It supplies the
 * column list, the quoted insert values and the update assignments for that table, and turns each
 * joined result row into a SqlFullTeamGame, handing the game and formation columns to
 * SqlTableJoinGameInfo. The update field and value lists throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Join;

namespace Server.Sql.Join
{
    public class SqlJoinTeamGame : SqlTableJoinGameInfo
    {
        public SqlJoinTeamGame()
        {
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new NotSupportedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new NotSupportedException();
        }

        public SqlJoinTeamGame(SqlHandler sqlHandler) => SetSqlHandler(sqlHandler);

        public override string GetTableName() => "TableTeamGame";

        /// <summary>
        /// The order IdTeam then IdGame must match GetValue and the reads in BindRecord.
        /// </summary>
        public override string GetField()
        {
            string strQuery = "  TableTeamGame.IdTeam";
            strQuery += ", TableTeamGame.IdGame";
            strQuery += " ";

            return strQuery;
        }

        public override string GetTableField() => GetField();

        protected override string GetValue(SqlObject sqlObject)
        {
            var sqlFullTeamGame = sqlObject as SqlFullTeamGame;
            // Values follow the same order, each wrapped in quotes; a null id gives an empty pair,
            // so IdTeam 5 with no game yields "  '5', '' ".
            var setValue = "  '" + sqlFullTeamGame.IdTeam + "'";
            setValue += ", '" + sqlFullTeamGame.IdGame + "'";
            setValue += " ";

            return setValue;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var sqlFullTeamGame = sqlObject as SqlFullTeamGame;
            var setValue = "";
            // Each id that has a value adds a comma-led assignment: team 5 and game 7 give ",
            // IdTeam = 5, IdGame = 7 ", and with both null only a single space is returned.
            if (sqlFullTeamGame.IdTeam.HasValue)
                setValue += ", IdTeam = " + sqlFullTeamGame.IdTeam;
            if (sqlFullTeamGame.IdGame.HasValue)
                setValue += ", IdGame = " + sqlFullTeamGame.IdGame;
            setValue += " ";

            return setValue;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlFullTeamGame serverInfoGame = new SqlFullTeamGame();
            // Columns 0 to 2 are ID, IdTeam and IdGame in the order GetSelectQuery puts them; i
            // ends at 3, where the base reads the joined columns.
            int i = 0;
            serverInfoGame.Id = Convert.ToUInt64(dbDataRecord[i++]);
            serverInfoGame.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            serverInfoGame.IdGame = Convert.ToUInt32(dbDataRecord[i++]);

            return BindRecord(dbDataRecord, serverInfoGame, i);
        }

        public override SqlDictionary GetDictionary() => new Server.Sql.Object.SqlDictionaryFullTeamGame();
    }
}
