/*
 * Checks the pro-league rosters that team and player generation write for world 1 and year 2014,
 * each test on its own copy of the shipped world database. The first two tests share
 * OpenGeneratedLeague, which generates teams before players and returns a handler that is still
 * open, so each caller terminates it in its finally block. The third test generates only the
 * teams, then adds an SQLite trigger that blocks player inserts and expects player generation to
 * report failure.
 */
using System;
using System.Linq;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using ToolDB.Tools;
using Xunit;

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// The pro league's rosters as ToolPlayer.GenerateTeamPlayers makes them at world creation, on a copy
    /// of the shipped world database.
    /// </summary>
    [Collection("Scheduler")]
    public class TeamPlayersTests
    {
        /// <summary>A connection to a copy of the shipped world database holding the pro league's teams and players.</summary>
        private static SqlHandler OpenGeneratedLeague()
        {
            var sqlHandler = new SqlHandler(SchedulerTests.CopyOfWorld());
            sqlHandler.OpenConnection();
            Assert.True(ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
            Assert.True(ToolPlayer.GenerateTeamPlayers(1, TypeLeague.PRO, 2014, sqlHandler));
            // The connection stays open for the caller, which must call TerminateConnection on it.
            return sqlHandler;
        }

        [Fact]
        public void EverySignedGeneratedPlayerGetsAnOrderRowOfHisTeam()
        {
            SqlHandler sqlHandler = OpenGeneratedLeague();
            try
            {
                // Players whose IdTeam is 0 belong to no team and are left out, because only
                // signed players must have an order row.
                var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { IdWorld = 1, League = TypeLeague.PRO }, sqlHandler).DataList
                    .Where(p => p.IdTeam != 0).ToList();
                var orders = SqlQuery.Select<SqlTableInfoPlayerOrder, SqlDictionaryInfoPlayerOrder>(new SqlFilterInfoPlayerOrder(), sqlHandler).DataList;
                Assert.NotEmpty(players);
                // Assert.Single fails on zero matches and on two or more, so a player missing from
                // his team's order fails, and so does a player listed twice for the same team and
                // position.
                Assert.All(players, p => Assert.Single(orders, o => o.IdPlayer == p.Id && o.IdTeam == p.IdTeam && o.IdPlayerType == (uint)p.IdPlayerType));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }

        [Fact]
        public void TheGeneratedOrderRanksEachPositionOfATeamFromOne()
        {
            SqlHandler sqlHandler = OpenGeneratedLeague();
            try
            {
                var orders = SqlQuery.Select<SqlTableInfoPlayerOrder, SqlDictionaryInfoPlayerOrder>(new SqlFilterInfoPlayerOrder(), sqlHandler).DataList;
                Assert.NotEmpty(orders);
                // Within one team and position, the Number values in sorted order must be exactly
                // 1 to the group's count: 1, 2, 3 passes, while 1, 2, 2 or 1, 3, 4 fails.
                Assert.All(orders.GroupBy(o => new { o.IdTeam, o.IdPlayerType }), g =>
                    Assert.Equal(Enumerable.Range(1, g.Count()), g.Select(o => o.Number.Value).OrderBy(n => n)));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }

        /// <summary>A trigger refuses every new player, so the insert fails.</summary>
        [Fact]
        public void GenerationFailsWhenThePlayersCannotBeStored()
        {
            var world = SchedulerTests.CopyOfWorld();
            var sqlHandler = new SqlHandler(world);
            sqlHandler.OpenConnection();
            try
            {
                Assert.True(ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
                // RAISE(ABORT) makes SQLite reject every insert into TablePlayer, so no generated
                // player can be stored and GenerateTeamPlayers must return false.
                Assert.True(sqlHandler.SqlExecuteNonQuery("CREATE TRIGGER NoPlayer BEFORE INSERT ON TablePlayer BEGIN SELECT RAISE(ABORT, 'refused'); END"));
                Assert.False(ToolPlayer.GenerateTeamPlayers(1, TypeLeague.PRO, 2014, sqlHandler));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }
    }
}
