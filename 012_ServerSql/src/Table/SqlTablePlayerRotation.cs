/*
 * Stores per-player rotation settings in TablePlayerRotation: two byte counters and three enum
 * criteria. GetValue and GetFieldValue write in GetField's six-column order, and BindRecord reads
 * that same order after the ID. Reading is scoped to a team: GetSelectQuery ignores any generic
 * WHERE or ORDER BY text and instead joins TablePlayer, returning the rotation rows of every
 * player on the filter's team.
 */
using System;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Server.Sql.Table
{
    public class SqlTablePlayerRotation : SqlTable
    {
        public SqlTablePlayerRotation() {}

        /// <summary>
        /// Only this constructor attaches a handler through SetSqlHandler.
        /// </summary>
        public SqlTablePlayerRotation(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "TablePlayerRotation";
        }

        /// <summary>
        /// TypeYard here holds a TypeYardToCover value, as BindRecord shows.
        /// </summary>
        public override string GetField()
        {
            var querry = "" +
                         " IdPlayer " +
                         ", RotateReplace " +
                         ", RotateRest " +
                         ", TypeYard " +
                         ", TypeAttempt " +
                         ", TypePosition ";
            return querry;
        }

        public override string GetTableField()
        {
            return GetField();
        }

        /// <summary>
        /// The filter is expected to be a SqlFilterPlayer that carries IdTeam; its other conditions
        /// and its ordering are not used. The equality on TablePlayer.ID keeps one output row per
        /// rotation row, so IdTeam 7 returns the rotations of all players whose IdTeam is 7. The
        /// selected column order must match BindRecord.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            var    filter  = sqlFilter as SqlFilterPlayer;
            string querry = "SELECT" +
                            " TablePlayerRotation.ID "+
                            ",TablePlayerRotation.IdPlayer "+
                            ",TablePlayerRotation.RotateReplace "+
                            ",TablePlayerRotation.RotateRest "+
                            ",TablePlayerRotation.TypeYard "+
                            ",TablePlayerRotation.TypeAttempt"+
                            ",TablePlayerRotation.TypePosition "+
                            "FROM " +
                            " TablePlayerRotation,"+
                            " TablePlayer "+
                            "WHERE "+
                            " TablePlayer.IdTeam = "+filter.IdTeam+" AND "+
                            " TablePlayerRotation.IdPlayer = TablePlayer.ID " 
                   ;
            querry += " ;";
            return querry;
        }

        /// <summary>
        /// Enums are written as their int values, in GetField order. This list ends without the
        /// trailing space that the other value lists add.
        /// </summary>
        protected override string GetValue(SqlObject sqlObject)
        {
            var    playerRotation = sqlObject as SqlPlayerRotation;
            var    querry         = "" + 
                                    " " + playerRotation.IdPlayer;
            querry += ", " + playerRotation.RotateReplace;
            querry += ", " + playerRotation.RotateRest;
            querry += ", " + (int) playerRotation.TypeYard;
            querry += ", " + (int) playerRotation.TypeAttempt;
            querry += ", " + (int) playerRotation.TypePosition;
            return querry;
        }

        /// <summary>
        /// All six columns are assigned on every call, with no null checks, and each pair starts
        /// with a comma.
        /// </summary>
        protected override string GetFieldValue(SqlObject sqlObject)
        {
            var    playerRotation = sqlObject as SqlPlayerRotation;
            string querry         = "";

                querry += ", IdPlayer = " + playerRotation.IdPlayer;

                querry += ", RotateReplace = " + playerRotation.RotateReplace;

                querry += ", RotateRest = " + playerRotation.RotateRest;

                querry += ", TypeYard = " + (int) playerRotation.TypeYard;

                querry += ", TypeAttempt = " + (int) playerRotation.TypeAttempt;

                querry += ", TypePosition = " + (int) playerRotation.TypePosition;
            return querry;
        }

        /// <summary>
        /// RotateReplace and RotateRest are read as bytes, so stored values outside 0 to 255 throw
        /// OverflowException. The three enum columns also go through Convert.ToByte before the
        /// cast.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            var    playerRotation = new SqlPlayerRotation();
            int index = 0;
            playerRotation.Id = Convert.ToUInt64(dbDataRecord[index++]);
            playerRotation.IdPlayer = Convert.ToUInt64(dbDataRecord[index++]);
            playerRotation.RotateReplace = Convert.ToByte(dbDataRecord[index++]);
            playerRotation.RotateRest = Convert.ToByte(dbDataRecord[index++]);
            playerRotation.TypeYard = (TypeYardToCover) Convert.ToByte(dbDataRecord[index++]);
            playerRotation.TypeAttempt = (TypeAttempt) Convert.ToByte(dbDataRecord[index++]);
            playerRotation.TypePosition = (TypePosition) Convert.ToByte(dbDataRecord[index++]);
            return playerRotation;
        }

        /// <summary>
        /// Returns a new container typed for the objects that BindRecord builds.
        /// </summary>
        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryPlayerRotation();
        }
    }
}
