/*
 * Exercises the match statistics path: events are added to a StatisticEventList, closed, folded
 * into a GameStatistics, added by quarter to a MatchStatistics, formatted by its DBFormater and
 * written by StatWrapperSql.SaveMatchStat. Game is the shared helper that builds one game from a
 * set of events. The tests check the per-team formatted rows, the row counts written to a
 * temporary database, how closing an event moves it between lists through the change callback, and
 * which opened interception ReplayLogger reports as current.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using Server.Sql;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Table;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Stats;
using Xunit;

namespace SimulationServer.Tests
{
    public class StatisticsTests
    {
        private static GameStatistics Game(int idGameLocal, params StatisticEvent[] events)
        {
            var list = new StatisticEventList();
            foreach (var e in events)
            {
                list.Add(e);
                e.Close();
            }
            var game = new GameStatistics();
            // The visitor game id is always the local id plus one, and the tests below check only
            // the local ids.
            game.Init(list, idGameLocal, idGameLocal + 1, 4.5f, -4.5f);
            // The list is cleared after Init, so anything the tests later read from the game comes
            // from what Init took, not from this list.
            list.Clear();
            return game;
        }

        [Fact]
        public void GamesOfAMatchAreFormattedPerTeamQuarterAndGame()
        {
            // Match 7 has local team 100 and visitor team 200, and the formatter keys TeamStat by
            // these two ids.
            var stats = new MatchStatistics(7, 100, 200);
            stats.Add(Game(11, new FoulStatistic(1, 5, 30), new FirstDownOnRunStatistic(0, 2, 40)), 1);
            stats.Add(Game(21, new InOpponentRedZoneStatistic(1, 4, 50)), 1);

            MatchStatisticFormater formater = stats.DBFormater;
            // Events whose first argument is 1 land in the visitor's rows and those with 0 in the
            // local's. The foul in game 11 and the red-zone event in game 21 go to team 200, and
            // the run first down goes to team 100.
            var visitorRows = formater.TeamStat[200].PlayerStat[0].StatList;
            Assert.Equal(new[] { TypeStat.PENALTY, TypeStat.IN_OPPONENT_RED_ZONE }, visitorRows.Select(r => r.Type).ToArray());
            // Gameindex follows the order in which games were added: game 11 is 0 and game 21 is
            // 1.
            Assert.Equal(new[] { 0, 1 }, visitorRows.Select(r => r.Gameindex));
            // The foul's second argument, 5, is the value stored in its row.
            Assert.Equal(5f, visitorRows[0].Value);
            Assert.Equal(TypeStat.FIRSTDOWN_RUN, formater.TeamStat[100].PlayerStat[0].StatList.Single().Type);
            // Both games were added to quarter 1, so that quarter holds both in the order added,
            // and LastGameStat is the one added last.
            Assert.Equal(new[] { 11, 21 }, formater.QuarterStat[1].GameStat.Values.Select(g => g.IdGameLocal));
            Assert.Equal(21, stats.LastGameStat.IdGameLocal);
        }

        [Fact]
        public void SavedStatisticsWriteQuartersGamesTeamsPlayersAndActions()
        {
            // A copy under a random name keeps the shipped database unchanged, and the copy is
            // deleted at the end.
            string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FootUsWorld.db"), db);
            var handler = new SqlHandler(new SqlConnectionParameters { Database = db, Offline = true });
            handler.OpenConnection();
            var match = new SqlStatMatch(100, 200);
            // The match is inserted first so that match.Id exists for the saved statistics to
            // refer to.
            Assert.True(SqlQuery.Insert<SqlTableStatMatch>(match, handler).Status);
            var stats = new MatchStatistics(match.Id, 100, 200);
            stats.Add(Game(11, new FoulStatistic(1, 5, 30), new FirstDownOnRunStatistic(0, 2, 40)), 1);
            stats.Add(Game(21, new InOpponentRedZoneStatistic(1, 4, 50)), 2);

            handler.StartTransaction();
            // The save runs inside a transaction that is committed, and the handler closed, before
            // a separate connection reads the rows back.
            Assert.True(new StatWrapperSql().SaveMatchStat(stats.DBFormater, match, handler));
            handler.CommitTransaction();
            handler.TerminateConnection();

            using (var connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                Func<string, long> count = table => (long)new SQLiteCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar();
                // Two games in quarters 1 and 2 give two quarter, game, team and player rows each,
                // and the three events give three action rows.
                Assert.Equal(new long[] { 2, 2, 2, 2, 3 }, new[] { "StatQuarter", "StatGame", "StatTeam", "StatPlayer", "StatAction" }.Select(count).ToArray());
                // SQLite returns the stored value as a double, so 5 is compared as 5.0.
                Assert.Equal(5.0, new SQLiteCommand("SELECT Value FROM StatAction WHERE IdTypeStat = " + (int)TypeStat.PENALTY, connection).ExecuteScalar());
            }
            File.Delete(db);
        }

        [Fact]
        public void ClosingAnEventInAListReportsItOnceAndDefaultCloseIsAFailure()
        {
            var opened = new StatisticEventList();
            var closed = new StatisticEventList();
            // Once an event reports IsClosed as true, the callback moves it from opened to closed.
            opened.PropertyChangedHandler = (sender, e) =>
            {
                if (e.PropertyName == "IsClosed" && sender.IsClosed)
                {
                    opened.Remove(sender);
                    closed.Add(sender);
                }
            };
            var twoPoint = new TwoPointStatistic(0, 10);
            var redZone = new InOpponentRedZoneStatistic(0, 3, 12);
            opened.Add(twoPoint);
            opened.Add(redZone);

            // DefaultClose leaves the event marked as unsuccessful, and the Close that follows
            // must move it to closed only once.
            redZone.DefaultClose();
            redZone.Close();

            Assert.Same(twoPoint, opened.Content.Single());
            Assert.Same(redZone, closed.Content.Single());
            Assert.False(redZone.IsSuccessFull);
            // twoPoint was never closed and formats to a single row with value 0.
            Assert.Equal(0f, twoPoint.FormatForDB().Single().Value);
        }

        [Fact]
        public void AnOpenedInterceptionIsTheOneATackleOrATouchdownCloses()
        {
            var defender = new Player(new SqlPlayerJoin
            {
                Id = 5, IdPlayerType = Player_Type.SS, Height = 50f, Weight = 50f, Strenght = 50f, Speed = 50f, Acceleration = 50f, Agility = 50f,
                Jumping = 50f, Stamina = 50f, Resistance = 50f, Coordination = 50f, Intelligence = 50f, Discipline = 50f, Moral = 50f,
                Playmaker = 50f, Work_Ethic = 50f, Life_Style = 50f, Arm = 50f, Hand = 50f, Foot = 50f, Kick = 50f, Loyalty = 50,
                Affinity = 50, RefuseToPlay = false
            }, 1, TypeLeague.PRO);
            var logger = new ReplayLogger(null);
            var deflection = new InterceptionStatistic(defender, true, 10f, 30);
            var interception = new InterceptionStatistic(defender, false, 12f, 31);
            logger.StatisticListOpened.Add(deflection);
            logger.StatisticListOpened.Add(interception);

            // CurrentInterception is non-public, so it is read by reflection.
            var current = typeof(ReplayLogger).GetProperty("CurrentInterception", BindingFlags.Instance | BindingFlags.NonPublic);

            // Of the two events by the same defender, the one built with false is current,
            // although it was added second.
            Assert.Same(interception, current.GetValue(logger));
        }
    }
}
