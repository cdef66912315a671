/*
 * Converts SqlTeamGame objects to and from TableTeamGame rows as SQL text; the list-based update
 * builders throw NotImplementedException. GetValue writes the four columns in GetField's order,
 * GetFieldValue writes the update pairs, and BindRecord reads the columns back after the id in
 * column 0.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    /// <summary>
    /// Maps TableTeamGame rows to SqlTeamGame. The list-based update builders throw.
    /// </summary>
    public class SqlTableTeamGame : SqlTable
    {
        public SqlTableTeamGame() { }
        public SqlTableTeamGame(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override string GetTableName() { return "TableTeamGame"; }
        public override string GetField() { return "  IdTeam, IdGame, TypePlaybook, Operation "; }
        public override string GetTableField() { return GetField(); }

        protected override string GetValue(SqlObject sqlObject)
        {
            SqlTeamGame teamGame = sqlObject as SqlTeamGame;
            string s = "  " + teamGame.IdTeam;
            s += ", " + teamGame.IdGame;
            // TypePlaybook is stored as a byte. .Value throws InvalidOperationException when it is
            // unset, so an insert needs it set.
            s += ", " + (byte)teamGame.TypePlaybook.Value;
            s += ", " + teamGame.Operation + " ";
            return s;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlTeamGame teamGame = sqlObject as SqlTeamGame;
            // IdGame and Operation are always written, while IdTeam and TypePlaybook are written
            // only when they have a value. Each pair starts with ', ', so the result begins with a
            // comma.
            string s = ", IdGame = " + teamGame.IdGame;
            if (teamGame.IdTeam.HasValue)
                s += ", IdTeam = " + teamGame.IdTeam;
            if (teamGame.TypePlaybook.HasValue)
                s += ", TypePlaybook = " + (byte)teamGame.TypePlaybook.Value;
            s += ", Operation = " + teamGame.Operation + " ";
            return s;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlTeamGame teamGame = new SqlTeamGame();
            int i = 0;
            teamGame.Id = Convert.ToUInt64(dbDataRecord[i++]);
            // i walks the columns in GetField's order. IdTeam is read as a 32-bit value, while the
            // id and IdGame are 64-bit.
            teamGame.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            teamGame.IdGame = Convert.ToUInt64(dbDataRecord[i++]);
            teamGame.TypePlaybook = (TypeGameClass)Convert.ToByte(dbDataRecord[i++]);
            teamGame.Operation = Convert.ToInt32(dbDataRecord[i++]);
            return teamGame;
        }

        public override SqlDictionary GetDictionary() { return new SqlDictionaryTeamGame(); }
    }
}
