/*
 * Finds the team with the highest summed StatAction value for a filter and maps that one row into
 * a SqlStatLeaderTeam. Only reading works: the insert and update members throw
 * NotImplementedException, and GetTableField throws too because it calls GetField. GetSelectQuery
 * builds the whole statement and lets a SqlFilterStatAction add a column and join conditions.
 * BindRecord then reads the columns by the positions that query sets.
 */
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql.Object;
using Server.Sql.Filter;
using Server.Sql.Table;
using System;

namespace Server.Sql.Join
{
    public class SqlJoinStatLeaderTeamDef : SqlTable
    {
        public SqlJoinStatLeaderTeamDef()
        {
        }

        public SqlJoinStatLeaderTeamDef(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override List<string> GetUpdateField(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        public override List<string> GetUpdateValue(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        #region Ajout special

        public override string GetTableName()
        {
            return "StatAction";
        }

        public override string GetField()
        {
            throw new System.NotImplementedException();
        }

        public override string GetTableField()
        {
            return GetField();
        }

        protected override string GetValue(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        protected override string GetFieldValue(SqlObject sqlObject)
        {
            throw new System.NotImplementedException();
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatLeaderTeam();
        }

        /// <summary>
        /// Joins StatAction to StatPlayer, StatTeam and StatMatch, then adds TableTeam after a
        /// comma, so TableTeam is tied to the rest only by conditions the filter supplies. Without
        /// a SqlFilterStatAction none of the three hooks adds text. Grouping by team, sorting by
        /// total descending and LIMIT 1 return at most one row, the top team.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            // The column order fixes the indexes BindRecord reads: 0 Total, 1 name, 2 city, 3 team
            // ID, 4 season, 5 league, 6 opponent ID.
            string subSqlQuery = @"SELECT Round(Sum(StatAction.Value),0) AS Total, TableTeam.Name, TableTeam.City, TableTeam.ID, StatMatch.Season, StatMatch.TypeLeague, StatTeam.IdTeamOpponent ";
            if (sqlFilter is SqlFilterStatAction)
            {
                // Any column added here lands at index 7, which BindRecord reads as the match type
                // when the row has more than seven fields.
                subSqlQuery += (sqlFilter as SqlFilterStatAction).GetTableStatMatchJoinAddionalField();
            }
            subSqlQuery += @"FROM StatAction Inner Join StatPlayer ON StatAction.IdStatPlayer = StatPlayer.ID Inner Join StatTeam ON StatPlayer.IdStatTeam = StatTeam.ID ";
            if (sqlFilter is SqlFilterStatAction)
            {
                subSqlQuery += (sqlFilter as SqlFilterStatAction).GetStatTeamJoinConditionDefensive();
            }
            subSqlQuery += @"Inner Join StatMatch ON StatMatch.ID = StatTeam.IdStatMatch ";
            if (sqlFilter is SqlFilterStatAction)
            {
                subSqlQuery += (sqlFilter as SqlFilterStatAction).GetTableStatMatchJoinCondition();
            }
            subSqlQuery += @", TableTeam WHERE " + sqlFilter.GetFilter() + " GROUP BY TableTeam.ID ORDER BY Total DESC LIMIT 1 ";
            subSqlQuery += " ;";
            return subSqlQuery;
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatLeaderTeam sqlStatAction = new SqlStatLeaderTeam();
            // Id holds the opponent team's ID from column 6; the UInt32 step throws
            // OverflowException for values outside that range.
            sqlStatAction.Id = System.Convert.ToUInt64(Convert.ToUInt32(dbDataRecord[6]));
            sqlStatAction.Total = (float?)System.Convert.ToSingle(System.Convert.ToDouble(dbDataRecord[0]));
            sqlStatAction.TeamName = (string)dbDataRecord[1];
            sqlStatAction.TeamCity = (string)dbDataRecord[2];
            sqlStatAction.IdTeam = System.Convert.ToUInt64(Convert.ToUInt32(dbDataRecord[3]));
            sqlStatAction.Season = System.Convert.ToUInt16(dbDataRecord[4]);
            sqlStatAction.League = ((TypeLeague)System.Convert.ToByte(dbDataRecord[5]));
            if (dbDataRecord.FieldCount > 7)
            {
                sqlStatAction.TypeMatch = ((TypeMatch)System.Convert.ToByte(dbDataRecord[7]));
            }
            else
            {
                // Without the extra column the match type is set to Undefined rather than left
                // unset.
                sqlStatAction.TypeMatch = TypeMatch.Undefined;
            }
            return sqlStatAction;
        }

        #endregion Ajout special
    }
}
