using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LocalizationLib;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using SLReplay;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The shipped data files, as Data.targets builds them into this output folder, read back
    /// through the project's own data layer and parsers.
    /// </summary>
    public class DataTests
    {
        private static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        private static SqlConnectionParameters Db(string name)
        {
            return new SqlConnectionParameters { Database = Path.Combine(Dir, name), Offline = true };
        }

        [Fact]
        public void CommonDatabaseHoldsTheAddressOfWorldOne()
        {
            var address = SqlQuery.SelectUnique<SqlWorldAddress, SqlTableWorldAddress>(new SqlFilter { Id = 1 }, Db("FootUsCommon.db"));

            Assert.Equal("FootUsWorld.db", address.DatabaseRead);
            Assert.Equal("localhost", address.ServerRead);
        }

        [Fact]
        public void WorldDatabaseHoldsTheCurrentRowAndTheStaticRows()
        {
            var current = SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(Db("FootUsWorld.db"));
            Assert.True(current.StatusInfoValue.Status);
            var row = current.Data.Values.Single();
            Assert.Equal(1u, row.IdWorld);
            Assert.Equal(3600, (int)row.Granularity);
            Assert.Equal(new DateTime(2014, 1, 1), row.Date);

            // What ToolPlayer and ToolTeam generate from: a row per player type, 32 team names.
            var types = SqlQuery.Select<SqlTablePlayerType, SqlDictionaryPlayerType>(Db("FootUsWorld.db"));
            Assert.Equal(Enum.GetValues(typeof(Player_Type)).Cast<int>().Distinct().Count() - 1, types.Data.Count);
            var teams = SqlQuery.Select<SqlTableDefaultTeam, SqlDictionaryTeamDefault>(Db("FootUsWorld.db"));
            Assert.Equal(32, teams.Data.Count);
            // What ToolTeam.AssignBasePlaybook (TeamOperation.RestoreTeamGame) reads before it draws the playbooks.
            Assert.NotNull(SqlQuery.SelectUnique<SqlInfoData, SqlTableInfoData>(new SqlFilterInfoData { Name = "PlaybookDef" }, Db("FootUsWorld.db")));
        }

        [Fact]
        public void StaticDatabaseHoldsTheStaticRowsButNoCurrentWorld()
        {
            var current = SqlQuery.Select<SqlTableInfoCurrent, SqlDictionaryInfoCurrent>(Db("FootUsWorldStatic.db"));
            Assert.True(current.StatusInfoValue.Status);
            Assert.Empty(current.Data);

            // One injury class row for each TypeInjury, as ToolTraining looks one up per injury.
            var injury = SqlQuery.Select<SqlTableInjuryClass, SqlDictionaryInjuryClass>(Db("FootUsWorldStatic.db"));
            Assert.Equal(Enum.GetValues(typeof(TypeInjury)).Cast<int>().Distinct().Count() - 1, injury.Data.Count);
        }

        /// <summary>
        /// Every table class's own SELECT (012's, and those 011 and 010 build) finds its tables
        /// and columns in the world schema (the common tables in the common one).
        /// </summary>
        [Fact]
        public void EveryTableClassSelectsFromTheSchema()
        {
            var failed = new System.Collections.Generic.List<string>();
            foreach (var t in new[] { typeof(SqlTable), typeof(SimulationServer.Sql.SqlTableZone), typeof(ShadowScheduler.Program) }
                .SelectMany(a => a.Assembly.GetTypes())
                .Where(t => t.Namespace != null && (t.Namespace.StartsWith("Server.Sql.") || t.Namespace.EndsWith(".Sql") || t.Namespace.EndsWith(".Sql.Table")))
                .Where(t => typeof(SqlTable).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var table = (SqlTable)Activator.CreateInstance(t);
                try
                {
                    var common = new[] { "TableAccount", "TableWorldAddress", "TablePurchasePrice" }.Contains(table.GetTableName());
                    var db = Db(common ? "FootUsCommon.db" : "FootUsWorld.db");
                    // Only a missing table or column is the schema's fault; a join needs its own filter.
                    db.ExceptionOccured += (sql, e) => { if (e.Message.Contains("no such")) failed.Add(t.Name + ": " + e.Message); };
                    SqlQuery.Select<SqlDictionary>(table, new SqlFilter(), db);
                }
                catch (NotImplementedException) { }
            }
            Assert.Empty(failed);
        }

        [Fact]
        public void ConfigFilesHoldTheVersionsTheClientExpects()
        {
            // Read as App.Application_Startup reads Config.txt: line 2 the config version, then the
            // custom-lite, common, world and static versions, each "name=version".
            var lines = File.ReadAllLines(Path.Combine(Dir, "config.txt"));
            var versions = lines.Skip(1).Take(5).Select(l => l.Split('=')[1]).ToArray();
            Assert.Equal(new[] { "1.4.4", "1.1", "1.1", "1.2.3", "1.6.4" }, versions);
            // Line 1 names the settings file ReadConfig opens next.
            Assert.True(File.Exists(Path.Combine(Dir, lines[0].Split('=')[1] + ".txt")));
        }

        /// <summary>
        /// ShadowScheduler's own ReadConfig and InitSqlParameter on the shipped files, copied into
        /// ApplicationData as App.Application_Startup copies them (Mono's ApplicationData is
        /// XDG_CONFIG_HOME).
        /// </summary>
        [Fact]
        public void SchedulerReadsTheShippedConfigAndOpensWorldOne()
        {
            var appData = Path.Combine(Path.GetTempPath(), "Data.Tests." + Guid.NewGuid().ToString("N"));
            var folder = Path.Combine(appData, "ExampleStudio", "FrontPageSportsFootball");
            Directory.CreateDirectory(folder);
            foreach (var file in new[] { "config.txt", "config_custom_lite.txt", "FootUsCommon.db", "FootUsWorld.db" })
                File.Copy(Path.Combine(Dir, file), Path.Combine(folder, file));
            var xdg = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", appData);
            try
            {
                typeof(ShadowScheduler.Program).GetMethod("ReadConfig", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                var parameters = ShadowScheduler.Program.SqlConnectionParameters;
                Assert.EndsWith("FootUsCommon.db", parameters.Database);
                Assert.Equal("localhost", parameters.WriteServer);
                // Off, as the game plays a PlayTeam day: the player's match on the interactive thread,
                // the others on the match threads as automatic ones.
                Assert.False(ShadowScheduler.Program.RunMatchOnMainThread);
                Assert.Equal(1, (int)typeof(ShadowScheduler.Program).GetField("_processCountAggregate", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));

                // World 1's address row names the world database, which then holds world 1's current row.
                ShadowScheduler.Program.InitSqlParameter(1);
                Assert.EndsWith("FootUsWorld.db", parameters.Database);
                Assert.EndsWith("FootUsCommon.db", parameters.DatabaseCommon);
                Assert.Equal(1u, SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>(new SqlFilter(), parameters).IdWorld);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
                Directory.Delete(appData, true);
            }
        }

        // Loads the shipped file once, as FrontPageSportFootball does.
        private static void LoadLocalization()
        {
            if (!Localization.IsInitialized)
                using (var stream = File.OpenRead(Path.Combine(Dir, "Localized.xml")))
                    Localization.Init(stream, new[] { "EN", "FR" });
        }

        private static void SetLanguage(string language)
        {
            LoadLocalization();
            typeof(Localization).GetField("m_sLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, language);
        }

        // A replay action's text as EventListConverter.Localize makes it, player n named "Player n".
        private static string EventText(ReplayAction action)
        {
            Dictionary<string, string> variables = action.GetStringVariables();
            foreach (var player in action.GetPlayersId())
                variables.Add(player.Key, "Player " + player.Value);
            foreach (var id in action.GetLocalizedStringId() ?? new Dictionary<string, string>())
                variables.Add(id.Key, Localization.FormatString(id.Value));
            return Localization.FormatString(action.GetFormatedStringId(), variables);
        }

        [Fact]
        public void LocalizedXmlLoadsInBothLanguages()
        {
            LoadLocalization();

            // FR is the language until SetLanguage, which takes a WPF page: it is set as SetLanguage sets it.
            Localization.SetStringVariable("$DAY", "3");
            Assert.Equal("Prochain match : jour 3 ", Localization.FormatString("NEXT_MATCH_DAY_"));
            SetLanguage("EN");
            Assert.Equal("Next match: day 3 ", Localization.FormatString("NEXT_MATCH_DAY_"));
            Assert.Equal("Back ", Localization.TraductString("BACK"));
        }

        // The tests that set the language end on FR, the language the test above starts from.
        [Fact]
        public void MatchEventTextsNameThePlayersAndTheYards()
        {
            MatchReplay match = new MatchReplay(1, 100, 200);
            match.AddGameReplay(0f, 1, 1, 10, "Home", 1);
            match.LastReplay.AddPass(11, 12, 15);
            match.LastReplay.AddFoul(Fault.FoulType.Holding, -10);
            List<ReplayAction> actions = match.LastReplay.Actions.GetContainer();

            SetLanguage("EN");
            Assert.Equal("Player 11 passes to Player 12 for 15 yards ", EventText(actions[0]));
            SetLanguage("FR");
            Assert.Equal("Faute, pénalité de -10 yards : Accrochage  ", EventText(actions[1]));
        }

        [Fact]
        public void EveryReplayActionHasItsTextInBothLanguages()
        {
            // Each action type the replay reader builds, its fields read from one byte value, for
            // each value below 128 (a team name's length is then one byte): every branch and enum
            // name the actions hand out. An enum byte past its names prints as a number, which no
            // recorded action holds.
            foreach (string language in new[] { "EN", "FR" })
            {
                SetLanguage(language);
                foreach (ReplayActionType type in Enum.GetValues(typeof(ReplayActionType)))
                    for (int value = 0; value < 128; value++)
                    {
                        byte[] data = Enumerable.Repeat((byte)value, 256).ToArray();
                        data[0] = (byte)type;
                        ReplayAction action = ReplayEventFacory.GetReplayFrom(new BinaryReader(new MemoryStream(data)));
                        if (action.GetFormatedStringId() == null
                            || (action.GetLocalizedStringId() ?? new Dictionary<string, string>()).Values.Any(id => id.All(char.IsDigit)))
                            continue;
                        string text = EventText(action);
                        Assert.False(text.Contains("__") || text.Contains("$"), type + ": " + text);
                    }
            }
        }
    }
}
