/*
 * Checks that world 2's data lives in its own database file and that the calls reach it: the
 * static constructor registers world 2 in the common database and builds its database from
 * FootUsWorldStatic.sql. One test stores a match and its replay there and reads them back through
 * SelectStatMatch and GetStatReplay; the other makes world 2 the service's current world with
 * WorldConnection and checks that calls given no world use it, setting world 1 back at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Xunit;

// The world chosen by the world connection is the data service's one current world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataBaseLite.Tests
{
    /// <summary>
    /// A match saved in world 2's own database (FootUsWorld2.db, as the scheduler's simulation of
    /// that world saves it) is the one the client's replay viewer opens: SelectStatMatch gives
    /// its replay id, GetStatReplay its data.
    /// </summary>
    public class MatchReplayWorldTests
    {
        /// <summary>
        /// The world under test, distinct from world 1 that DataBaseLiteTests creates.
        /// </summary>
        private const ulong World = 2;

        static MatchReplayWorldTests()
        {
            // DataBaseLiteTests makes the ApplicationData folder, the common database and world 1.
            RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The address row must exist before GetWorldParameter(World) is asked for world 2 on
            // the next line; both its read and write databases name FootUsWorld2.db.
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon.Database,
                "INSERT INTO TableWorldAddress (ID, ServerRead, ServerWrite, DatabaseRead, DatabaseWrite, IdAppServer, IdAppServerOrigin) VALUES (2, 'localhost', 'localhost', 'FootUsWorld2.db', 'FootUsWorld2.db', 0, 0);");
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World).Database, File.ReadAllText(Path.Combine(dir, "FootUsWorldStatic.sql")));
        }

        [Fact]
        public void The_replay_viewer_opens_the_match_and_replay_of_the_matchs_own_world()
        {
            string[] fields = new SqlTableStatMatch().GetField().Split(',').Select(f => f.Trim()).ToArray();
            // Every StatMatch column is 0 except IdWorld 2, IdStatReplay 7, which ties the match
            // to replay row 7, and DateEnd, which gets a date text.
            string values = string.Join(", ", fields.Select(f => f == "IdWorld" ? "2" : f == "IdStatReplay" ? "7" : f == "DateEnd" ? "'2014-01-01 00:00:00'" : "0"));
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World).Database,
                "INSERT INTO StatReplay (ID, Data) VALUES (7, X'0A0B0C');INSERT INTO StatMatch (ID, " + string.Join(", ", fields) + ") VALUES (3, " + values + ");");

            SelectStatMatch select = new SelectStatMatch();
            // Filtering on world 2 must find only match 3.
            SelectStatMatchCompletedEventArgs matches = DataBaseLiteTests.Run<SelectStatMatchCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterStatMatch { IdWorld = World }, this));
            SqlStatMatch match = Assert.Single(matches.Result.Data.Values);
            Assert.Equal(3UL, match.Id);

            GetStatReplay replay = new GetStatReplay();
            // The replay is fetched by the id the match row carries, in world 2.
            GetStatReplayCompletedEventArgs data = DataBaseLiteTests.Run<GetStatReplayCompletedEventArgs>(h => replay.Completed += h, () => replay.DoWork(new SqlFilter { Id = match.IdStatReplay }, this, World));
            Assert.Equal(new byte[] { 10, 11, 12 }, data.Result);
        }

        [Fact]
        public void After_the_world_connection_the_calls_with_no_world_read_and_write_that_world()
        {
            WorldConnection connection = new WorldConnection();
            try
            {
                DataBaseLiteTests.Run<WorldConnectionCompletedEventArgs>(h => connection.Completed += h, () => connection.DoWork(World, true, this));
                NewMail newMail = new NewMail();
                NewMailCompletedEventArgs sent = DataBaseLiteTests.Run<NewMailCompletedEventArgs>(h => newMail.Completed += h, () => newMail.DoWork(new SqlNewMail { FromTeamId = 3, Subject = "World 2", Mail = "", IdToTeams = new System.Collections.ObjectModel.ObservableCollection<ulong> { 4 } }));
                Assert.True(sent.Result.Status, sent.Result.Message);
                // Reads the new mail straight from world 2's database, to show the call with no
                // world wrote there.
                Assert.NotNull(SqlQuery.SelectUnique<SqlMail, SqlTableMail>(new SqlFilter(sent.Result.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World)));

                SelectMail select = new SelectMail();
                // The recipient team 4 lists the mail, again with no world given, under the id
                // NewMail returned.
                Assert.Equal("World 2", DataBaseLiteTests.Run<SelectMailCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterMail(4))).Result.Data[sent.Result.Id].Subject);
            }
            finally
            {
                // Switching back to world 1 even when an assert fails keeps the calls of other
                // tests that give no world on world 1.
                DataBaseLiteTests.Run<WorldConnectionCompletedEventArgs>(h => connection.Completed += h, () => connection.DoWork(1, true, this));
            }
        }
    }
}
