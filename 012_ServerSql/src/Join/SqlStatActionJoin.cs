/*
 * Reads stat actions with their stat type by joining StatAction through game, quarter and match to
 * player and team. SqlFilterStatActionJoin builds the WHERE text from team, game, week, league,
 * season and a stat-type range. SqlTableStatActionJoin runs the select and binds each row into a
 * SqlStatActionJoin that holds the action ID and type. Only reading is supported: the update,
 * value and table-name members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;

namespace Server.Sql.Join
{
    /// <summary>
    /// One result row: the Id from the base object plus the action's stat type.
    /// </summary>
    public sealed class SqlStatActionJoin : SqlObject
    {
        public TypeStat? TypeStat;
    }

    public sealed class SqlFilterStatActionJoin : SqlFilter
    {
        public uint? IdTeam;
        public uint? IdGame;
        public ushort? Season;
        public TypeLeague? TypeLeague;
        public TypeDay? Week;
        /// <summary>
        /// Its First and Second must hold boxed TypeStat values, since both are cast to TypeStat
        /// before becoming bytes. SQL BETWEEN makes the range inclusive.
        /// </summary>
        public System.Web.UI.Pair StatTypeBeetween;

        public SqlFilterStatActionJoin() 
        { 
            IdTeam = null;
            IdGame = null;
            StatTypeBeetween = null;
            Season = null;
            TypeLeague = null;
            Week = null;
        }

        public override string GetFilter()
        {
            string s = base.GetFilter();
            if(IdTeam != null)
            {
                s += " AND StatTeam.IdTeam = "+IdTeam;
                // The game id is applied only together with a team, and is matched on that team's
                // side of the match: the local game when the team is local, the visitor game when
                // it is the visitor.
                if(IdGame != null)
                {
                    s += " AND ((StatMatch.IdTeamLocal = "+IdTeam+" AND StatGame.IdGameLocal = "+IdGame+")";
                    s += "  OR  (StatMatch.IdTeamVisitor = " + IdTeam + " AND StatGame.IdGameVisitor = " + IdGame + ")) ";
                }
            }
            if (Week != null)
            {
                // Converts the TypeDay byte to the stored week by subtracting 5 for values up to 7
                // and 7 for values above: a value of 6 becomes week 1 and a value of 10 becomes
                // week 3.
                s += " AND StatMatch.Week = " + (uint)((byte)Week.Value - ((byte)Week.Value <= 7 ? 5 : 7));
            }
            if (TypeLeague != null)
            {
                s += " AND StatMatch.TypeLeague = " + (byte)TypeLeague.Value;
            }
            if (Season != null)
            {
                s += " AND StatMatch.Season = " + Season;
            }
            if (StatTypeBeetween != null)
            {
                s += " AND StatAction.IdTypeStat BETWEEN " + (byte)(TypeStat)StatTypeBeetween.First + " AND " + (byte)(TypeStat)StatTypeBeetween.Second;
            }
            return s;
        }
    }

    public sealed class SqlTableStatActionJoin : SqlTable
    {
        public SqlTableStatActionJoin() { }
        public SqlTableStatActionJoin(SqlHandler sqlHandler) { SetSqlHandler(sqlHandler); }
        public override List<string> GetUpdateField(SqlObject sqlObject) { throw new NotImplementedException(); }
        public override List<string> GetUpdateValue(SqlObject sqlObject) { throw new NotImplementedException(); }

        public override string GetTableName() { throw new NotImplementedException(); }
        public override string GetField() { throw new NotImplementedException(); }

        /// <summary>
        /// Delegates to GetField, so it throws as well.
        /// </summary>
        public override string GetTableField() { return GetField(); }
        protected override string GetValue(SqlObject sqlObject) { throw new NotImplementedException(); }
        protected override string GetFieldValue(SqlObject sqlObject) { throw new NotImplementedException(); }

        /// <summary>
        /// Column positions must match GetSelectQuery: 0 is StatAction.ID and 1 is IdTypeStat.
        /// </summary>
        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            SqlStatActionJoin statJoin = new SqlStatActionJoin();
            int i = 0;
            statJoin.Id         = Convert.ToUInt64(dbDataRecord[i++]);
            statJoin.TypeStat   = (TypeStat)Convert.ToByte(dbDataRecord[i++]);
            return statJoin;
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryStatActionJoin();
        }

        /// <summary>
        /// Inner joins drop any action that lacks a link in the game, quarter, match, player or
        /// team chain. The appended filter clauses start with AND, so they depend on the base
        /// filter's text placed before them after WHERE.
        /// </summary>
        protected override string GetSelectQuery(SqlFilter sqlFilter)
        {
            string query = string.Empty;
            query += "SELECT";
            query += "  StatAction.ID";
            query += ", StatAction.IdTypeStat";
            query += " FROM StatAction";
            query += " JOIN StatGame ON StatAction.IdStatGame = StatGame.ID";
            query += " JOIN StatQuarter ON StatGame.IdStatQuarter = StatQuarter.ID";
            query += " JOIN StatMatch ON StatQuarter.IdStatMatch = StatMatch.ID";
            query += " JOIN StatPlayer ON StatPlayer.ID = StatAction.IdStatPlayer";
            query += " JOIN StatTeam ON StatTeam.ID = StatPlayer.IdStatTeam";
            query += " WHERE " + sqlFilter.GetFilter();
            return query;
        }
    }

 
}
