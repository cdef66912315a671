using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Tool;
using Xunit;

// The scheduler's pipe and the ApplicationData folder (XDG_CONFIG_HOME) are one per process:
// the scheduler tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShadowScheduler.Tests
{
    /// <summary>
    /// A player's new world: DataBaseLite's CreateWorld makes its database, then the scheduler's
    /// World task creates it over the pipe, as the client's Next Day drives it.
    /// </summary>
    public class CreateWorldTests
    {
        private static readonly string Out = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void CreateWorldMakesADatabaseOfItsOwnThatTheSchedulerCreates()
        {
            string root = Path.Combine(Path.GetTempPath(), "CreateWorldTests." + Guid.NewGuid().ToString("N"));
            string game = Path.Combine(root, "ExampleStudio", "FrontPageSportsFootball");
            Directory.CreateDirectory(game);
            foreach (var f in new[] { "FootUsCommon.db", "FootUsWorld.db", "FootUsWorldStatic.db", "config.txt", "config_custom_lite.txt" })
                File.Copy(Path.Combine(Out, f), Path.Combine(game, f));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", root);

            SynchronizationContext.SetSynchronizationContext(null);
            ulong idWorld = 0;
            var created = new ManualResetEventSlim();
            var createWorld = new CreateWorld();
            createWorld.Completed += (sender, e) => { idWorld = e.Result; created.Set(); };
            createWorld.DoWork();
            Assert.True(created.Wait(TimeSpan.FromSeconds(30)));
            // World 1 is the shipped one: the new world is 2, in a database of its own.
            Assert.Equal(2UL, idWorld);
            var world = new SqlConnectionParameters { Database = Path.Combine(game, "FootUsWorld2.db"), Offline = true };
            Assert.Equal(new ulong[] { 2 }, SqlQuery.Select<SqlTableWorld, SqlDictionaryWorld>(world).Data.Values.Select(w => w.Id));
            var current = Assert.Single(SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(world).Data.Values);
            Assert.Equal(2UL, current.IdWorld);

            // The scheduler program's World task, in a process of its own: none of its threads
            // outlive the creation in this one.
            var start = new ProcessStartInfo("mono", "ShadowScheduler.exe World " + idWorld) { WorkingDirectory = Out, UseShellExecute = false };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = root;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // Under Mono the pipe is a socket in the temp folder, and this process's scheduler of the
            // other tests holds it there: the program gets a temp folder of its own, and the pipe
            // is found there by its path.
            start.EnvironmentVariables["TMPDIR"] = root;
            using (var scheduler = Process.Start(start))
            {
                try
                {
                    using (var pipe = new NamedPipeClientStream(".", Path.Combine(root, "CoreFxPipe_ClientSchedulerPipe"), PipeDirection.InOut, PipeOptions.None))
                    {
                        pipe.Connect(120000);
                        var stream = new StreamString(pipe);
                        string last = null;
                        while (last != "World Creation Complete !")
                            last = stream.ReadString();
                    }
                }
                finally
                {
                    if (!scheduler.WaitForExit(30000))
                        scheduler.Kill();
                }
            }

            current = Assert.Single(SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(world).Data.Values);
            Assert.Equal(TypeDay.Friday, current.Day.Value);
            var teams = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(world).Data.Values;
            Assert.NotEmpty(teams);
            Assert.All(teams, t => Assert.Equal(2UL, t.IdWorld.Value));
            // World 1's database is left as shipped.
            var worldOne = new SqlConnectionParameters { Database = Path.Combine(game, "FootUsWorld.db"), Offline = true };
            Assert.Empty(SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(worldOne).Data);

            var players = SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(world).Data;
            // No two players of a team share a jersey number.
            var signed = players.Values.Where(p => p.IdTeam != null && p.IdTeam != 0);
            Assert.Empty(signed.GroupBy(p => new { p.IdTeam, p.Number }).Where(g => g.Count() > 1).Select(g => g.Key));
            // A free agent signed while the AI rosters are completed is re-signed by no other team.
            Assert.DoesNotContain(SqlQuery.Select<SqlTableTransaction, SqlDictionaryTransaction>(new SqlFilterTransaction { TypeTransaction = TypeTransaction.RESIGNATURE }, world).DataList, t => players[t.IdPlayer.Value].IdTeam != t.IdTeam);
            // Each team starts its K and P with an order row (the depth chart skips one hurt, suspended or
            // refusing), and pro DTs rank from 1.
            var orders = SqlQuery.Select<SqlTableInfoPlayerOrder, SqlDictionaryInfoPlayerOrder>(world).Data.Values;
            var outIds = SqlQuery.Select<SqlTableNews, SqlDictionaryNews>(new SqlFilterNews(), world).Data.Values
                .Where(n => n.TypeNews == TypeNews.INJURY || n.TypeNews == TypeNews.SUSPENSION).Select(n => n.IdPlayer).ToList();
            Assert.All(teams, t => Assert.All(new[] { Player_Type.K, Player_Type.P }, type => Assert.Contains(players.Values, p => p.IdTeam == t.Id
                && p.IdPlayerType == type && (p.Titular == 1 && orders.Any(o => o.IdPlayer == p.Id) || outIds.Contains(p.Id) || p.RefuseToPlay == true))));
            Assert.DoesNotContain(players.Values, p => p.TypeLeague == TypeLeague.PRO && p.IdPlayerType == Player_Type.DT && p.Position == 0);
        }
    }
}
