using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using ShadowScheduler;
using Tool;
using Xunit;

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// The scheduler run as the client runs it, on the shipped data files copied into a game
    /// folder under an ApplicationData of its own (XDG_CONFIG_HOME under Mono).
    /// The tests of the scheduler's world run one at a time: the pipe and world 1's FaceGen folder
    /// are one for the machine.
    /// </summary>
    [Collection("Scheduler")]
    public class SchedulerTests
    {
        private static readonly string Out = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>A copy of the shipped world database, for one test alone.</summary>
        internal static SqlConnectionParameters CopyOfWorld()
        {
            string path = Path.Combine(Path.GetTempPath(), "SchedulerTests." + Guid.NewGuid().ToString("N") + ".db");
            File.Copy(Path.Combine(Out, "FootUsWorld.db"), path);
            return new SqlConnectionParameters { Database = path, Offline = true };
        }

        /// <summary>A scheduler step run with the scheduler's database pointed at world, and its result.</summary>
        private static bool RunAsScheduler(SqlConnectionParameters world, Func<object> step)
        {
            SqlConnectionParameters scheduler = Program.SqlConnectionParameters;
            Program.SqlConnectionParameters = world;
            try
            {
                return (bool)step();
            }
            finally
            {
                Program.SqlConnectionParameters = scheduler;
            }
        }

        /// <summary>The PRO teams generated into world.</summary>
        private static System.Collections.Generic.List<SqlTeam> GenerateProTeams(SqlConnectionParameters world)
        {
            var sqlHandler = new SqlHandler(world);
            sqlHandler.OpenConnection();
            try
            {
                Assert.True(ToolDB.Tools.ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
            return SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { League = TypeLeague.PRO }, world).DataList;
        }

        /// <summary>
        /// The match task of the last regular week (day FINISH) run as the scheduler runs it on
        /// world, and the task's status after it.
        /// </summary>
        private static TypeStatus RunLastRegularWeekMatchTask(SqlConnectionParameters world)
        {
            var task = new SqlSchedulerTask { IdWorld = 1, Season = 2014, TypeTask = TypeTask.PLAY_MATCH, TypeStatus = TypeStatus.PLANNED,
                Day = TypeDay.FINISH, Hour = 20, TypeLeague = TypeLeague.PRO, DateEnd = DateTime.Now };
            Assert.True(SqlQuery.Insert<SqlTableSchedulerTask>(task, world).Status);

            object scheduleMatch = Activator.CreateInstance(typeof(Program).Assembly.GetType("ShadowScheduler.ScheduleMatch"), 1, 1, true);
            Assert.True(RunAsScheduler(world, () => scheduleMatch.GetType().GetMethod("HandleTask").Invoke(scheduleMatch, new object[] { task, true, 0UL })));
            return SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask(), world).DataList.Single().TypeStatus;
        }

        private static string MakeGameFolder(string root, string databaseName)
        {
            string game = Path.Combine(root, "ExampleStudio", "FrontPageSportsFootball");
            Directory.CreateDirectory(game);
            foreach (var f in new[] { "FootUsCommon.db", "FootUsWorld.db", "FootUsWorldStatic.db", "config.txt", "config_custom_lite.txt" })
                File.Copy(Path.Combine(Out, f), Path.Combine(game, f));
            string custom = Path.Combine(game, "config_custom_lite.txt");
            File.WriteAllText(custom, File.ReadAllText(custom).Replace("DatabaseName=FootUsCommon.db", "DatabaseName=" + databaseName));
            return game;
        }

        internal static string NewRoot()
        {
            return Path.Combine(Path.GetTempPath(), "ShadowScheduler.Tests." + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void RunTestsIsReachableFromTheCommandLine()
        {
            // runtests takes no world id, so it counts the matches of the database DatabaseName names.
            string root = NewRoot();
            MakeGameFolder(root, "FootUsWorld.db");
            var start = new ProcessStartInfo("mono", "ShadowScheduler.exe runtests")
            {
                WorkingDirectory = Out,
                UseShellExecute = false
            };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = root;
            // Its own temp folder: the program makes the "ClientSchedulerPipe" socket there, which
            // would take the name from this process's scheduler.
            start.EnvironmentVariables["TMPDIR"] = root;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                // 7 is the exit code for too few arguments.
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>World 1 run as the client's Page.ScheduleNextDay does: Main on a thread, then the pipe.</summary>
        internal static SqlConnectionParameters CreateWorld(string root)
        {
            string game = MakeGameFolder(root, "FootUsCommon.db");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);

            var scheduler = new Thread(() => Program.Main(new[] { "World", "1" })) { IsBackground = true };
            scheduler.Start();
            string last = null;
            using (var pipe = new NamedPipeClientStream(".", "ClientSchedulerPipe", PipeDirection.InOut, PipeOptions.None))
            {
                pipe.Connect(60000);
                var stream = new StreamString(pipe);
                // World creation sends each hour, then "World Creation Complete !" on Friday hour 8.
                while (last != "World Creation Complete !")
                    last = stream.ReadString();
            }
            Assert.True(scheduler.Join(TimeSpan.FromMinutes(5)));
            return new SqlConnectionParameters { Database = Path.Combine(game, "FootUsWorld.db"), Offline = true };
        }

        [Fact]
        public void WorldCreatesTeamsAndPlayersThenTrainsAndDraftsInTheFirstWeekOverThePipe()
        {
            var world = CreateWorld(NewRoot());
            var current = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), world);
            Assert.Equal(TypeDay.Friday, current.Day.Value);
            Assert.Equal(8, (int)current.Hour.Value);

            var teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(world);
            var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(world);
            Assert.NotEmpty(teams.Data);
            Assert.NotEmpty(players.Data);
            // Rosters follow ToolPlayer.TypeQuantities by position number: DT (9) has places,
            // NT (10) has none.
            Assert.Contains(players.Data.Values, p => p.IdPlayerType == Player_Type.DT);
            Assert.DoesNotContain(players.Data.Values, p => p.IdPlayerType == Player_Type.NT);

            var tasks = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(world);
            Assert.Contains(tasks.Data.Values, t => t.TypeTask == TypeTask.GENERATE_PLAYER && t.TypeStatus == TypeStatus.DONE);
            Assert.Contains(tasks.Data.Values, t => t.TypeTask == TypeTask.ADD_FIRST_TASK && t.TypeStatus == TypeStatus.DONE);
            Assert.Contains(tasks.Data.Values, t => t.TypeTask == TypeTask.TRAINING && t.TypeStatus == TypeStatus.DONE);
            Assert.Contains(tasks.Data.Values, t => t.TypeTask == TypeTask.DRAFT && t.TypeStatus == TypeStatus.DONE);
            Assert.NotEmpty(SqlQuery.Select<SqlTableDraftRound, SqlDictionaryDraftRound>(world).Data);
            // The first week's tasks have run: none before Friday hour 8 is still planned.
            Assert.DoesNotContain(tasks.Data.Values, t => t.TypeStatus == TypeStatus.PLANNED
                && t.Season == current.Season && t.Day < current.Day && t.Day > 0);
        }

        [Fact]
        public void TheFirstDraftCanGiveAnyTeamTheLastPickOfRoundOne()
        {
            var sqlHandler = new SqlHandler(CopyOfWorld());
            sqlHandler.OpenConnection();
            try
            {
                Assert.True(ToolDB.Tools.ToolTeam.GenerateTeams(1, TypeLeague.PRO, sqlHandler));
                int teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { League = TypeLeague.PRO }, sqlHandler).Data.Count;
                var lastPicks = new System.Collections.Generic.HashSet<uint?>();
                for (int i = 0; i < 4; i++)
                {
                    ToolDB.Tools.ToolDraft.GenerateDraft(1, 2014, true, TypeLeague.PRO, sqlHandler);
                    var rounds = SqlQuery.Select<SqlTableDraftRound, SqlDictionaryDraftRound>(new SqlFilterDraftRound(), sqlHandler);
                    lastPicks.Add(rounds.DataList.Single(r => r.Lap == teams).IdTeam);
                    Assert.True(sqlHandler.SqlExecuteNonQuery("DELETE FROM TableDraftRound"));
                }
                Assert.True(lastPicks.Count > 1);
            }
            finally
            {
                sqlHandler.TerminateConnection();
            }
        }

        /// <summary>
        /// World 1's first task of season 2, run as the scheduler runs it, on a database that also
        /// holds a pending task of world 2's season 1.
        /// </summary>
        [Fact]
        public void TheFirstTaskOfASeasonRemovesTheLastSeasonTasksOfItsOwnWorldOnly()
        {
            var world = CopyOfWorld();
            Func<ulong, uint, TypeTask, TypeStatus, TypeDay, SqlSchedulerTask> task = (idWorld, season, type, status, day) => new SqlSchedulerTask
            {
                IdWorld = idWorld, Season = season, TypeTask = type, TypeStatus = status, Day = day, Hour = 1,
                TypeLeague = TypeLeague.PRO, DateEnd = DateTime.Now
            };
            Assert.True(SqlQuery.Insert<SqlTableSchedulerTask>(task(1, 1, TypeTask.END_DAY, TypeStatus.DONE, TypeDay.D27), world).Status);
            Assert.True(SqlQuery.Insert<SqlTableSchedulerTask>(task(2, 1, TypeTask.END_DAY, TypeStatus.PLANNED, TypeDay.D27), world).Status);
            SqlSchedulerTask first = task(1, 2, TypeTask.ADD_FIRST_TASK, TypeStatus.PLANNED, TypeDay.Monday);
            Assert.True(SqlQuery.Insert<SqlTableSchedulerTask>(first, world).Status);
            first = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask { IdWorld = 1, Season = 2 }, world).DataList.Single();

            object handler = Activator.CreateInstance(typeof(Program).Assembly.GetType("ShadowScheduler.ScheduleFirstTask"), true);
            Assert.True(RunAsScheduler(world, () => handler.GetType().GetMethod("HandleTask").Invoke(handler, new object[] { first })));

            var lastSeason = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask { Season = 1 }, world).DataList;
            Assert.Equal(new ulong[] { 2 }, lastSeason.Select(t => t.IdWorld));
        }

        /// <summary>
        /// World 1's first task of season 2 on a database that refuses season 3's tasks: the next
        /// season's First task cannot be queued, so the task fails and its season's tasks roll back.
        /// </summary>
        [Fact]
        public void TheFirstTaskOfASeasonFailsWhenTheNextSeasonsFirstTaskCannotBeQueued()
        {
            var world = CopyOfWorld();
            var first = new SqlSchedulerTask { IdWorld = 1, Season = 2, TypeTask = TypeTask.ADD_FIRST_TASK, TypeStatus = TypeStatus.PLANNED,
                Day = TypeDay.Monday, Hour = 1, TypeLeague = TypeLeague.PRO, DateEnd = DateTime.Now };
            Assert.True(SqlQuery.Insert<SqlTableSchedulerTask>(first, world).Status);
            first = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask { IdWorld = 1, Season = 2 }, world).DataList.Single();
            var sqlHandler = new SqlHandler(world);
            sqlHandler.OpenConnection();
            Assert.True(sqlHandler.SqlExecuteNonQuery("CREATE TRIGGER NoSeason3 BEFORE INSERT ON TableSchedulerTask WHEN NEW.Season = 3 BEGIN SELECT RAISE(ABORT, 'no season 3'); END"));
            sqlHandler.TerminateConnection();

            object handler = Activator.CreateInstance(typeof(Program).Assembly.GetType("ShadowScheduler.ScheduleFirstTask"), true);
            Assert.False(RunAsScheduler(world, () => handler.GetType().GetMethod("HandleTask").Invoke(handler, new object[] { first })));

            // Only the First task is left, not done: the scheduler runs it again.
            var tasks = SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask(), world).DataList;
            Assert.Equal(new ulong[] { first.Id }, tasks.Select(t => t.Id));
            Assert.NotEqual(TypeStatus.DONE, tasks.Single().TypeStatus);
        }

        /// <summary>
        /// The automatic match page's list on day 6 (AutomaticMatch.Show through the client's
        /// SelectStatMatch): pre-season week 1 shares its number with regular week 1.
        /// </summary>
        [Fact]
        public void TheAutomaticMatchListOfAPreSeasonWeekHoldsThatWeeksMatchesOfItsTypeOnly()
        {
            var world = CreateWorld(NewRoot());
            var current = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), world);
            Assert.NotEmpty(SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(new SqlFilterStatMatch { Season = current.Season,
                Week = 1, TypeMatch = TypeMatch.REGULAR_SEASON, TypeLeague = TypeLeague.PRO }, world).Data);

            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            DataBaseLite.SelectStatMatchCompletedEventArgs result = null;
            var done = new ManualResetEventSlim();
            var select = new DataBaseLite.SelectStatMatch();
            select.Completed += (sender, e) => { result = e; done.Set(); };
            try
            {
                select.DoWork(new SqlFilterStatMatch { IdWorld = 1, Season = current.Season, TypeLeague = TypeLeague.PRO,
                    TypeMatch = TypeMatch.PRE_SEASON, Week = (uint)TypeDay.SATURDAY - 5 }, this);
                Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            }
            finally
            {
                // DBConfig keeps the common database of its first use: CreateWorldTests's is in its own folder.
                typeof(DataBaseLite.DBConfig.DBConfig).GetField("connectionParameters", System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
            // AutomaticMatch counts the matches to listen for from this list, and its grid waits for 16.
            Assert.Equal(16, result.Result.Data.Count);
            Assert.All(result.Result.Data.Values, m => Assert.True(m.Week == 1 && m.TypeMatch == TypeMatch.PRE_SEASON && m.TypeStatus == TypeStatus.PLANNED));
        }

        /// <summary>
        /// World 1 as shipped, not yet created, with the stop flag set: the scheduler program's
        /// World task stops while it would create the world, and the program ends.
        /// </summary>
        [Fact]
        public void AStopSetWhileTheWorldIsCreatedEndsTheScheduler()
        {
            string root = NewRoot();
            string game = MakeGameFolder(root, "FootUsCommon.db");
            var sqlHandler = new SqlHandler(new SqlConnectionParameters { Database = Path.Combine(game, "FootUsWorld.db"), Offline = true });
            sqlHandler.OpenConnection();
            Assert.True(sqlHandler.SqlExecuteNonQuery("UPDATE InfoCurrent SET Stop = 1"));
            sqlHandler.TerminateConnection();

            var start = new ProcessStartInfo("mono", "ShadowScheduler.exe World 1") { WorkingDirectory = Out, UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = root;
            start.EnvironmentVariables["TMPDIR"] = root;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                bool ended = process.WaitForExit(60000);
                if (!ended)
                    process.Kill();
                Assert.True(ended);
                Assert.Equal(0, process.ExitCode);
            }
        }

        /// <summary>
        /// A new world's first tasks on a database that refuses the college league's tasks: none of
        /// the first tasks is kept and the world stays at hour 0, to be initialised again.
        /// </summary>
        [Fact]
        public void ANewWorldWhoseLeagueTasksFailKeepsNoneOfItsFirstTasks()
        {
            var world = CopyOfWorld();
            var sqlHandler = new SqlHandler(world);
            sqlHandler.OpenConnection();
            Assert.True(sqlHandler.SqlExecuteNonQuery("CREATE TRIGGER NoCollege BEFORE INSERT ON TableSchedulerTask WHEN NEW.TypeLeague = "
                + (int)TypeLeague.COLLEGE + " BEGIN SELECT RAISE(ABORT, 'no college'); END"));
            sqlHandler.TerminateConnection();
            var current = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), world);
            Assert.Equal(0, (int)current.Hour.Value);

            var initNewTask = typeof(Program).GetMethod("InitNewTask", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Assert.False(RunAsScheduler(world, () => initNewTask.Invoke(new Program(), new object[] { current })));

            Assert.Empty(SqlQuery.Select<SqlTableSchedulerTask, SqlDictionarySchedulerTask>(new SqlFilterSchedulerTask(), world).Data);
            Assert.Equal(0, (int)SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), world).Hour.Value);
        }

        /// <summary>
        /// The match task of the last regular week (day FINISH) once its matches are aggregated,
        /// one of them drawn (no winner): the standings count the draw and the week closes.
        /// </summary>
        [Fact]
        public void ADrawnMatchOfTheLastRegularWeekIsCountedAndTheWeekCloses()
        {
            var world = CopyOfWorld();
            var teams = GenerateProTeams(world);
            ulong local = teams[0].Id, visitor = teams[1].Id;
            foreach (ulong idTeam in new[] { local, visitor })
                Assert.True(SqlQuery.Insert<SqlTableChampionship>(new SqlChampionship { IdWorld = 1, Season = 2014, League = TypeLeague.PRO,
                    IdTeam = idTeam, Division = 1 }, world).Status);
            var match = new SqlStatMatch(local, visitor) { IdWorld = 1, Season = 2014, TypeLeague = TypeLeague.PRO, Week = (uint)TypeDay.FINISH - 7,
                TypeMatch = TypeMatch.REGULAR_SEASON, TypeStatus = TypeStatus.AGREGATED, ScoreLocal = 17, ScoreVisitor = 17, IdTeamWin = 0 };
            Assert.True(SqlQuery.Insert<SqlTableStatMatch>(match, world).Status);

            Assert.Equal(TypeStatus.DONE, RunLastRegularWeekMatchTask(world));
            Assert.Equal(TypeStatus.DONE, SqlQuery.Select<SqlTableStatMatch, SqlDictionaryStatMatch>(world).DataList.Single().TypeStatus);
            var standings = SqlQuery.Select<SqlTableChampionship, SqlDictionaryChampionship>(new SqlFilterChampionship { Season = 2014, League = TypeLeague.PRO }, world).DataList;
            Assert.All(standings, c => Assert.Equal("0-0-1", c.Victory + "-" + c.Defeat + "-" + c.Neutral));
        }

        /// <summary>
        /// The match task of a week with one match aggregated and one planned that cannot be read
        /// (its seed is past the column's range): the select of planned matches fails, and the week
        /// stays open.
        /// </summary>
        [Fact]
        public void AWeekWhosePlannedMatchesCannotBeReadIsNotClosed()
        {
            var world = CopyOfWorld();
            var teams = GenerateProTeams(world);
            foreach (var status in new[] { TypeStatus.AGREGATED, TypeStatus.PLANNED })
                Assert.True(SqlQuery.Insert<SqlTableStatMatch>(new SqlStatMatch(teams[0].Id, teams[1].Id) { IdWorld = 1, Season = 2014, TypeLeague = TypeLeague.PRO,
                    Week = (uint)TypeDay.FINISH - 7, TypeMatch = TypeMatch.REGULAR_SEASON, TypeStatus = status, Seed = status == TypeStatus.PLANNED ? 70000u : 0u }, world).Status);

            Assert.Equal(TypeStatus.PLANNED, RunLastRegularWeekMatchTask(world));
        }

        /// <summary>
        /// A match between two teams without players, in a league without free agents: completing
        /// the rosters fails, and the world's database is left free for the scheduler's next write.
        /// The connections opened meanwhile are kept in reach, so that no garbage collection closes
        /// one that was left open.
        /// </summary>
        [Fact]
        public void ARosterThatCannotBeCompletedLeavesTheWorldWritable()
        {
            var world = CopyOfWorld();
            var teams = GenerateProTeams(world);
            var match = new SqlStatMatch(teams[0].Id, teams[1].Id) { IdWorld = 1, Season = 2014, TypeLeague = TypeLeague.PRO, Week = 1,
                TypeMatch = TypeMatch.REGULAR_SEASON, TypeStatus = TypeStatus.PLANNED };

            object scheduleMatch = Activator.CreateInstance(typeof(Program).Assembly.GetType("ShadowScheduler.ScheduleMatch"), 1, 1, true);
            var completeRoster = scheduleMatch.GetType().GetMethod("CompleteRoster", System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Instance, null, new[] { typeof(SqlStatMatch) }, null);
            var opened = new System.Collections.Generic.List<object>();
            System.Data.SQLite.SQLiteConnectionEventHandler keep = (sender, e) => opened.Add(sender);
            System.Data.SQLite.SQLiteConnection.Changed += keep;
            try
            {
                Assert.Throws<System.Reflection.TargetInvocationException>(() => RunAsScheduler(world, () => completeRoster.Invoke(scheduleMatch, new object[] { match })));
                Assert.True(SqlQuery.Insert<SqlTableStatMatch>(match, world).Status);
            }
            finally
            {
                System.Data.SQLite.SQLiteConnection.Changed -= keep;
            }
        }
    }
}
