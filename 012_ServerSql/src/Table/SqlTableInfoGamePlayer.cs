/*
 * Maps SqlInfoGamePlayer objects, which link a game, a team, a formation item and a player, to the
 * InfoGamePlayer table. GetField lists the four stored columns, and GetValue renders an insert row
 * in that order. GetFieldValue renders update assignments for the ids that are set. BindRecord
 * reads a row back purely by position.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTableInfoGamePlayer : SqlTable
    {
        public SqlTableInfoGamePlayer()
        {
            
        }

        public SqlTableInfoGamePlayer(SqlHandler sqlHandler)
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
            return "InfoGamePlayer";
        }

        public override string GetField()
        {
            string sqlRequest = "  IdGame ";
            sqlRequest += ", IdTeam ";
            sqlRequest += ", IdFormationItem ";
            sqlRequest += ", IdPlayer ";
            sqlRequest += " ";

            return sqlRequest;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            // The direct cast throws InvalidCastException for any other SqlObject type. All four
            // ids are written unquoted, in GetField order.
            SqlInfoGamePlayer oSqlInfoGamePlayer = (SqlInfoGamePlayer)sqlObject;
            string sqlRequest = "  " + oSqlInfoGamePlayer.IdGame;
            sqlRequest += ", " + oSqlInfoGamePlayer.IdTeam;
            sqlRequest += ", " + oSqlInfoGamePlayer.IdFormationItem;
            sqlRequest += ", " + oSqlInfoGamePlayer.IdPlayer;
            sqlRequest += " ";

            return sqlRequest;
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            SqlInfoGamePlayer oSqlGamePlayer = (SqlInfoGamePlayer)sqlObject;
            // Only non-null ids become assignments, each prefixed with a comma, and a trailing
            // space is always added. With IdTeam 3 and IdPlayer 9 set, the result is ", IdTeam  =
            // 3, IdPlayer  = 9 "; with nothing set, it is a single space.
            string sqlRequest = "";

            if (oSqlGamePlayer.IdGame != null)
                sqlRequest += ", IdGame    = " + oSqlGamePlayer.IdGame;

            if (oSqlGamePlayer.IdTeam != null)
                sqlRequest += ", IdTeam  = " + oSqlGamePlayer.IdTeam;

            if (oSqlGamePlayer.IdFormationItem != null)
                sqlRequest += ", IdFormationItem    = " + oSqlGamePlayer.IdFormationItem;

            if (oSqlGamePlayer.IdPlayer != null)
                sqlRequest += ", IdPlayer  = " + oSqlGamePlayer.IdPlayer;

            sqlRequest += " ";

            return sqlRequest;
        }


        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlInfoGamePlayer sqlInfoGamePlayer = new SqlInfoGamePlayer();
            // i walks the row from column 0: first the row id, then IdGame, IdTeam and
            // IdFormationItem as 32-bit values, then IdPlayer as a 64-bit value. This is
            // GetField's order after the id.
            int i = 0;
            sqlInfoGamePlayer.Id = Convert.ToUInt64(dbDataRecord[i++]);
            sqlInfoGamePlayer.IdGame = Convert.ToUInt32(dbDataRecord[i++]);
            sqlInfoGamePlayer.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            sqlInfoGamePlayer.IdFormationItem = Convert.ToUInt32(dbDataRecord[i++]);
            sqlInfoGamePlayer.IdPlayer = Convert.ToUInt64(dbDataRecord[i++]);

            return sqlInfoGamePlayer;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryInfoGamePlayer();
        }
    }
}
