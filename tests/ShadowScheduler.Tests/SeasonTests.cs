using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Tool.Stat;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Stats;
using Tool;
using Xunit;

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// A created world run day by day as the client's Page.ScheduleNextDay runs it, through its
    /// first season into the second. The match itself needs WPF's Media3D, so before each match
    /// day the test leaves each match as the simulation does (ReplayLogger.Release and
    /// StatWrapperSql.SaveMatchStat); all the rest is the scheduler's own work.
    /// </summary>
    [Collection("Scheduler")]
    public class SeasonTests
    {
        private readonly Random _random = new Random(14);

        /// <summary>Keeps the scheduler's log lines that tell of a failed or re-planned task.</summary>
        private class FailedTasks : BitFactory.Logging.Logger
        {
            public readonly List<string> Lines = new List<string>();
            private string _begun;

            protected override bool DoLog(BitFactory.Logging.LogEntry logEntry)
            {
                if (logEntry.Message.Contains("Task Failed") || logEntry.Message.Contains("Re-Planned"))
                    Lines.Add(_begun + " -> " + logEntry.Message);
                if (logEntry.Message.Contains("Begin Task"))
                    _begun = logEntry.Message;
                return true;
            }
        }

        /// <summary>One next day: NextStep, then Received (PlayMatch first on a match day) for each pass until NewDay.</summary>
        private static void NextDay(bool matchDay, Action eachPass)
        {
            var scheduler = new Thread(() => Program.Main(new[] { "World", "1" })) { IsBackground = true };
            scheduler.Start();
            using (var pipe = new NamedPipeClientStream(".", "ClientSchedulerPipe", PipeDirection.InOut, PipeOptions.None))
            {
                pipe.Connect(60000);
                var stream = new StreamString(pipe);
                stream.WriteString("NextStep");
                Func<string> read = () =>
                {
                    var reading = System.Threading.Tasks.Task.Run(() => stream.ReadString());
                    while (!reading.Wait(1000))
                        Assert.True(scheduler.IsAlive, "The scheduler left.");
                    return reading.Result;
                };
                string reply = read();
                bool playMatch = matchDay;
                while (reply != "NewDay")
                {
                    eachPass();
                    stream.WriteString(playMatch ? "PlayMatch" : "Received");
                    playMatch = false;
                    reply = read();
                }
            }
            Assert.True(scheduler.Join(TimeSpan.FromMinutes(1)));
        }

        /// <summary>
        /// The part of the simulation: each planned match of the day's match tasks gets its replay
        /// row, its quarters, games and team statistics, its score and winner, and PLAYED.
        /// </summary>
        private void PlayMatches(SqlInfoCurrent current, SqlConnectionParameters world)
        {
            var handler = new SqlHandler(world);
            handler.OpenConnection();
            var tasks = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask { IdWorld = current.IdWorld,
                Season = current.Season, Day = current.Day, TypeTask = TypeTask.PLAY_MATCH, TypeStatus = TypeStatus.PLANNED }, handler).DataList;
            foreach (var task in tasks)
            {
                SqlFilterStatMatch week = new StatAgregator(handler).GetStatMatchWeek(task);
                week.TypeStatus = TypeStatus.PLANNED;
                foreach (var match in SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(week, handler).DataList)
                {
                    handler.StartTransaction();
                    var replay = new SqlStatReplay { Data = new byte[] { 1 } };
                    Assert.True(SqlQuery.Insert<SqlTableStatReplay>(replay, handler).Status);
                    var stats = new MatchStatistics(match.Id, (int)match.IdTeamLocal, (int)match.IdTeamVisitor);
                    for (int quarter = 1; quarter <= 4; quarter++)
                    {
                        var events = new StatisticEventList();
                        foreach (var e in new StatisticEvent[] { new FirstDownOnRunStatistic(0, 1, 60), new FirstDownOnRunStatistic(1, 1, 90) })
                        {
                            events.Add(e);
                            e.Close();
                        }
                        var game = new GameStatistics();
                        game.Init(events, 1, 2, 4.5f, 3f);
                        stats.Add(game, quarter);
                    }
                    uint[] local = { (uint)_random.Next(4) * 7, (uint)_random.Next(4) * 7, (uint)_random.Next(4) * 3, 0, 0 };
                    uint[] visitor = { (uint)_random.Next(4) * 7, (uint)_random.Next(4) * 3, 0, (uint)_random.Next(4) * 3, 0 };
                    if (local.Sum(p => p) == visitor.Sum(p => p))
                        local[4] = 3;
                    match.ScoreLocalQ1 = local[0]; match.ScoreLocalQ2 = local[1]; match.ScoreLocalQ3 = local[2]; match.ScoreLocalQ4 = local[3]; match.ScoreLocalOT = local[4];
                    match.ScoreVisitorQ1 = visitor[0]; match.ScoreVisitorQ2 = visitor[1]; match.ScoreVisitorQ3 = visitor[2]; match.ScoreVisitorQ4 = visitor[3]; match.ScoreVisitorOT = visitor[4];
                    match.ScoreLocal = (uint)local.Sum(p => p);
                    match.ScoreVisitor = (uint)visitor.Sum(p => p);
                    match.IdTeamWin = match.ScoreLocal > match.ScoreVisitor ? match.IdTeamLocal : match.IdTeamVisitor;
                    match.IdStatReplay = replay.Id;
                    match.TypeStatus = TypeStatus.PLAYED;
                    match.PossessionLocal = 1800;
                    match.PossessionVisitor = 1800;
                    Assert.True(new StatWrapperSql().SaveMatchStat(stats.DBFormater, match, handler));
                    handler.CommitTransaction();
                }
            }
            handler.TerminateConnection();
        }

        private static List<SqlStatMatch> Matches(SqlConnectionParameters world, uint season, uint week, TypeMatch typeMatch)
        {
            return SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(new SqlFilterStatMatch { Season = season, Week = week,
                TypeMatch = typeMatch, TypeLeague = TypeLeague.PRO }, world).DataList;
        }

        [Fact]
        public void AWorldPlaysItsFirstSeasonAndIntoTheSecond()
        {
            var failed = new FailedTasks();
            typeof(Program).GetField("logger", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, failed);
            var world = SchedulerTests.CreateWorld(SchedulerTests.NewRoot());
            Func<SqlInfoCurrent> now = () => SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), world);
            Func<uint, List<SqlSchedulerTask>> tasksOf = season => SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(
                new SqlFilterSchedulerTask { Season = season }, world).DataList;
            SqlInfoCurrent current = now();
            uint first = current.Season.Value;

            List<SqlSchedulerTask> lastOfFirstSeason = null;
            Dictionary<ulong, SqlPlayer> beforeEnd = null;

            while (!(current.Season == first + 1 && current.Day > TypeDay.SATURDAY))
            {
                if (current.Season == first)
                {
                    // Every task of the days already run has ended done.
                    Assert.Empty(tasksOf(first).Where(t => t.Day < current.Day && t.TypeStatus != TypeStatus.DONE)
                        .Select(t => t.TypeTask + " " + t.TypeLeague + " day " + (int)t.Day + " hour " + t.Hour + " " + t.TypeStatus));
                    if (current.Day == TypeDay.D27)
                        beforeEnd = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(new SqlFilterPlayer { League = TypeLeague.PRO }, world).Data;
                }
                PlayMatches(current, world);
                bool lastDay = current.Season == first && current.Day == TypeDay.D27;
                // The last day's tasks are read on each pass: the next season's First task deletes them.
                NextDay(current.Day >= TypeDay.SATURDAY, () =>
                {
                    var tasks = lastDay ? tasksOf(first) : null;
                    if (tasks != null && tasks.Count > 0)
                        lastOfFirstSeason = tasks;
                });
                current = now();
            }

            // No task failed or was re-planned, and season 1's tasks all ended done, the end-of-day
            // task on each of the 27 days.
            Assert.Empty(failed.Lines);
            Assert.Empty(lastOfFirstSeason.Where(t => t.TypeStatus != TypeStatus.DONE)
                .Select(t => t.TypeTask + " " + t.TypeLeague + " day " + (int)t.Day + " hour " + t.Hour + " " + t.TypeStatus));
            Assert.Equal(Enumerable.Range(1, 27), lastOfFirstSeason.Where(t => t.TypeTask == TypeTask.END_DAY && t.Hour == 24 && t.TypeLeague == TypeLeague.PRO)
                .Select(t => (int)t.Day).OrderBy(d => d));

            // The draft picked a player in each of its rounds.
            var rounds = SqlQuery.Select<SqlTableDraftRound, SqlDictionaryDraftRound>(new SqlFilterDraftRound { Season = first, TypeLeague = TypeLeague.PRO }, world).DataList;
            Assert.NotEmpty(rounds);
            Assert.All(rounds, r => Assert.NotNull(r.IdPlayer));

            // The standings hold the 16 regular-season games of each team, and their points.
            var regular = SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(new SqlFilterStatMatch { Season = first,
                TypeMatch = TypeMatch.REGULAR_SEASON, TypeLeague = TypeLeague.PRO }, world).DataList;
            var standings = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(new SqlFilterChampionship { Season = first, League = TypeLeague.PRO }, world).DataList;
            Assert.Equal(32, standings.Count);
            foreach (var team in standings)
            {
                var games = regular.Where(m => m.IdTeamLocal == team.IdTeam || m.IdTeamVisitor == team.IdTeam).ToList();
                Assert.Equal(16, games.Count);
                Assert.Equal(games.Count(m => m.IdTeamWin == team.IdTeam), team.Victory);
                Assert.Equal(16, team.Victory + team.Defeat + team.Neutral);
                Assert.Equal(games.Sum(m => m.IdTeamLocal == team.IdTeam ? (int)m.ScoreLocal : (int)m.ScoreVisitor), team.PointWin);
            }

            // The play-offs: the first two of each division, then the winners of each round, to the final.
            var round = Matches(world, first, 17, TypeMatch.PLAY_OFF);
            Assert.Equal(8, round.Count);
            foreach (var division in standings.GroupBy(t => t.Division))
            {
                var inPlayOffs = division.Where(t => round.Any(m => m.IdTeamLocal == t.IdTeam || m.IdTeamVisitor == t.IdTeam)).ToList();
                Assert.Equal(2, inPlayOffs.Count);
                Assert.True(inPlayOffs.Min(t => t.Victory) >= division.Except(inPlayOffs).Max(t => t.Victory));
            }
            for (uint week = 18; week <= 20; week++)
            {
                var next = Matches(world, first, week, TypeMatch.PLAY_OFF);
                Assert.Equal(round.Count / 2, next.Count);
                Assert.Equal(round.Select(m => m.IdTeamWin).OrderBy(id => id), next.SelectMany(m => new[] { m.IdTeamLocal, m.IdTeamVisitor }).OrderBy(id => id));
                round = next;
            }
            Assert.Equal(TypeStatus.DONE, round.Single().TypeStatus);

            // The season's end aged every pro player of a team by a year.
            var after = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(world).Data;
            Assert.All(beforeEnd.Values.Where(p => p.IdTeam != 0), p => Assert.Equal(p.Year + 1, after[p.Id].Year));

            // Every player has a face (FaceGen=1 in config_custom_lite.txt): those the world was made
            // with, and the university pool the season's end made when it moved the last to the pros.
            var faces = new HashSet<ulong?>(SqlQuery.Select<SqlTablePlayerFace, SqlDictionaryPlayerFace>(world).DataList.Select(f => f.IdPlayer));
            Assert.Contains(after.Values, p => p.TypeLeague == TypeLeague.UNIVERSITY);
            Assert.All(after.Values, p => Assert.True(faces.Contains(p.Id), p.TypeLeague + " player " + p.Id + " has no face"));

            // Season 2 has its calendar, and its first match day has been played.
            Assert.Equal(16 * 16 + 32, SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(new SqlFilterStatMatch { Season = first + 1,
                TypeLeague = TypeLeague.PRO }, world).Data.Count);
            Assert.All(Matches(world, first + 1, 1, TypeMatch.PRE_SEASON), m => Assert.Equal(TypeStatus.DONE, m.TypeStatus));
            Assert.NotEmpty(Matches(world, first + 1, 1, TypeMatch.PRE_SEASON));
        }
    }
}
