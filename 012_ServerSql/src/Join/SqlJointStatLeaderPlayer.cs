/*
 * Builds and reads a top-five player leaderboard for a statistic. GetSelectQuery totals StatAction
 * values per player, joined through StatPlayer, StatTeam, TableTeam, TablePlayer and StatMatch.
 * BindRecord turns each result row into a SqlStatLeaderPlayer. A SqlFilterStatAction filter can
 * switch the total from a rounded sum to a count, and can splice extra columns and join conditions
 * into the query at fixed points.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Server.Sql.Join
{
    public class SqlJointStatLeaderPlayer : Table.SqlTable
    {
        public SqlJointStatLeaderPlayer()
        {

        }

        public SqlJointStatLeaderPlayer(SqlHandler sqlHandler)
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
            return "StatAction";
        }

        public override string GetField()
        {
            throw new NotImplementedException();
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            throw new NotImplementedException();
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatLeaderPlayer();
        }

        /// <summary>
        /// IsCount is honoured only when the filter's runtime type is exactly SqlFilterStatAction.
        /// The three splice hooks below test with is, so they also apply to subclasses. When
        /// IsCount is null or false, the total is the sum of values rounded to whole numbers.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            SqlFilterStatAction sqlStatActionFilter = null;
            if (sqlFilter.GetType() == typeof(SqlFilterStatAction))
                sqlStatActionFilter = sqlFilter as SqlFilterStatAction;

            string sql = "SELECT ";
            //     LA COLONNE TOTAL DOIT ETRE LA PREMIERE
            if (sqlStatActionFilter != null && sqlStatActionFilter.IsCount != null && sqlStatActionFilter.IsCount.Value)
                sql += "Count(StatAction.Value) AS Total, ";
            else 
                sql += "ROUND(Sum(StatAction.Value),0) AS Total, ";
            // These nine columns follow Total in a fixed order that BindRecord reads by position:
            // player id, team id, team name, team city, season, league, player name, surname,
            // player type.
            sql += "TablePlayer.ID, TablePlayer.IdTeam, TableTeam.Name, TableTeam.City, StatMatch.Season, StatMatch.TypeLeague, TablePlayer.Name, TablePlayer.Surname, TablePlayer.IdPlayerType ";
            //*************   Possibilité d'ajouter des champs     ***********************//
            if (sqlFilter is SqlFilterStatAction)
                sql += (sqlFilter as SqlFilterStatAction).GetTableStatMatchJoinAddionalField();
            sql +=
                "FROM StatAction Inner Join StatPlayer ON StatPlayer.ID = StatAction.IdStatPlayer Inner Join StatTeam ON StatTeam.ID = StatPlayer.IdStatTeam Inner Join TableTeam ON StatTeam.IdTeam = TableTeam.ID Inner Join TablePlayer ON StatPlayer.IdPlayer = TablePlayer.ID ";
            // Filter text is inserted right after the TablePlayer join and before the StatMatch
            // join. The StatMatch hook below lands just before WHERE.
            if (sqlFilter is SqlFilterStatAction)
                sql += (sqlFilter as SqlFilterStatAction).GetTablePlayerJoinCondition();
            sql +=
                "Inner Join StatMatch ON StatMatch.ID = StatTeam.IdStatMatch ";
            if (sqlFilter is SqlFilterStatAction)
                sql += (sqlFilter as SqlFilterStatAction).
                    GetTableStatMatchJoinCondition();

            // Rows are grouped per player, and only the five largest totals are returned, highest
            // first.
            sql += "WHERE " + sqlFilter.GetFilter() +
                   " GROUP BY StatPlayer.IdPlayer ORDER BY Total DESC LIMIT 5 ";
            sql += " ;";

            return sql;
        }


        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatLeaderPlayer oSqlStatLeaderPlayer = new SqlStatLeaderPlayer();
            int i = 0;
            // Column 0 can arrive as a double or as an integer depending on whether it was summed
            // or counted, so its runtime type picks the conversion. Both paths end as float.
            if (dbDataRecord[i].GetType() == typeof (double))
                oSqlStatLeaderPlayer.Total =
                    Convert.ToSingle(Convert.ToDouble(dbDataRecord[i++]));
            else
                oSqlStatLeaderPlayer.Total =
                    Convert.ToSingle(Convert.ToInt64(dbDataRecord[i++]));

            // Column 1 fills both IdPlayer and Id; i is advanced only on the second read.
            oSqlStatLeaderPlayer.IdPlayer = Convert.ToUInt64(dbDataRecord[i]);
            oSqlStatLeaderPlayer.Id = Convert.ToUInt64(dbDataRecord[i++]);
            oSqlStatLeaderPlayer.IdTeam = Convert.ToUInt32(dbDataRecord[i++]);
            oSqlStatLeaderPlayer.TeamName = (string)dbDataRecord[i++];
            oSqlStatLeaderPlayer.TeamCity = (string)dbDataRecord[i++];
            oSqlStatLeaderPlayer.Season = Convert.ToUInt16(dbDataRecord[i++]);
            oSqlStatLeaderPlayer.League = (TypeLeague)Convert.ToByte(dbDataRecord[i++]);
            oSqlStatLeaderPlayer.PlayerName = (string)dbDataRecord[i++];
            oSqlStatLeaderPlayer.PlayerSurname = (string)dbDataRecord[i++];
            oSqlStatLeaderPlayer.PlayerType = (Player_Type)Convert.ToByte(dbDataRecord[i++]);
            // The fixed query yields ten columns, Total plus nine. More than ten means the filter
            // added a field, and the next column is read as TypeMatch; otherwise TypeMatch is
            // Undefined.
            if (dbDataRecord.FieldCount > 10)
                oSqlStatLeaderPlayer.TypeMatch = (TypeMatch)Convert.ToByte(dbDataRecord[i++]);
            else
                oSqlStatLeaderPlayer.TypeMatch = TypeMatch.Undefined;
            return oSqlStatLeaderPlayer;
        }
    }
}
