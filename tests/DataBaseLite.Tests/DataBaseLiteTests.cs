/*
 * Tests the client's data calls against SQLite files that the static constructor builds once per
 * run in a fresh temp folder: the common database from FootUsCommon.sql, and world 1 from
 * FootUsWorldStatic.sql followed by FootUsWorld.sql. Most tests start a call with DoWork and let
 * Run block until the call raises Completed, then check the event args and sometimes the rows
 * directly. RunWork instead runs the call's PerformWork on the test thread through reflection, so
 * errors the call catches arrive as the args' Error. All tests share the two databases, so each
 * one seeds and reads its own ids (7–10, 20, 30, 40, 8201+, 9001+) and does not depend on test
 * order. Execute and Run are internal so that the other test classes can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DataBaseLite;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The client's calls, each run through its Completed event on the shipped schema: DBConfig's
    /// common database and world 1 are made in a fresh ApplicationData folder.
    /// </summary>
    public class DataBaseLiteTests
    {
        private const ulong World = 1;
        // A static constructor, so the databases exist before the first test's instance.
        static DataBaseLiteTests()
        {
            // A new Guid-named folder per run keeps rows left by an earlier run out of these
            // databases.
            string home = Path.Combine(Path.GetTempPath(), "DataBaseLiteTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            // Mono reads ApplicationData from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            // Read only after XDG_CONFIG_HOME is set, so that the common database path falls under
            // the fresh folder.
            string common = DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon.Database;
            // The path is split on backslashes, and everything before the last one is created as
            // the folder.
            Directory.CreateDirectory(common.Substring(0, common.LastIndexOf('\\')));
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            Execute(common, File.ReadAllText(Path.Combine(dir, "FootUsCommon.sql")));
            // The world database sits beside the common one under its own file name, which is the
            // path GetWorldParameter later resolves for world 1.
            string world = common.Replace("FootUsCommon.db", "FootUsWorld.db");
            // Lines starting with .read are sqlite3 shell directives, not SQL, so they are dropped
            // and the static script is run first in their place.
            string worldSql = string.Join("\n", File.ReadAllLines(Path.Combine(dir, "FootUsWorld.sql")).Where(l => !l.StartsWith(".read")));
            Execute(world, File.ReadAllText(Path.Combine(dir, "FootUsWorldStatic.sql")) + "\n" + worldSql);
        }

        /// <summary>
        /// Opens its own connection, runs the whole script as a single non-query, fails the test if
        /// it reports failure, and closes the connection.
        /// </summary>
        internal static void Execute(string database, string sql)
        {
            SqlHandler handler = new SqlHandler(new SqlConnectionParameters { Database = database });
            handler.OpenConnection();
            Assert.True(handler.SqlExecuteNonQuery(sql));
            handler.TerminateConnection();
        }

        /// <summary>Starts a call and waits for the Completed event it posts.</summary>
        internal static T Run<T>(Action<EventHandler<T>> subscribe, Action start) where T : EventArgs
        {
            // Clears any context, so an operation created afterwards posts Completed to the thread
            // pool rather than to a context the blocked test thread would have to pump.
            SynchronizationContext.SetSynchronizationContext(null);
            T result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Subscribed before start() runs, so a call that completes at once is not missed.
            subscribe((sender, e) => { result = e; done.Set(); });
            start();
            // A call that never completes fails the test after 30 seconds; result is only read
            // once the event has set it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            return result;
        }

        /// <summary>
        /// Runs a call's pool work (its PerformWork) on the test thread, its operation set as DoWork
        /// sets it, and waits for the Completed it posts: a throw the call lets out then fails the
        /// test here instead of ending the test host from a pool thread.
        /// </summary>
        internal static T RunWork<T>(Action<EventHandler<T>> subscribe, object call, string opField, params object[] args) where T : EventArgs
        {
            // The operation field's name differs between calls ("op" or "base_op"), which is why
            // the caller passes it in.
            FieldInfo op = call.GetType().GetField(opField, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            MethodInfo work = call.GetType().GetMethod("PerformWork", BindingFlags.NonPublic | BindingFlags.Instance);
            // The operation is created on the test thread, and PerformWork's arguments must match
            // its parameters in count and type, because Invoke does no overload matching.
            return Run(subscribe, () => { op.SetValue(call, AsyncOperationManager.CreateOperation(null)); work.Invoke(call, args); });
        }

        private static ulong SendMail(ulong fromTeam, ulong toTeam, string subject)
        {
            NewMail newMail = new NewMail();
            // The same recipient is listed twice on purpose, and the quoted text checks that
            // quotes are stored and read back unchanged.
            SqlNewMail mail = new SqlNewMail { FromTeamId = fromTeam, Subject = subject, Mail = "Say \"hello\"", IdToTeams = new ObservableCollection<ulong> { toTeam, toTeam } };
            NewMailCompletedEventArgs sent = Run<NewMailCompletedEventArgs>(h => newMail.Completed += h, () => newMail.DoWork(mail));
            Assert.True(sent.Result.Status, sent.Result.Message);
            // The id from the result is the mail's key in SelectMail's Data.
            return sent.Result.Id;
        }

        [Fact]
        public void NewMail_is_read_by_SelectMail_of_its_recipient_only()
        {
            ulong id = SendMail(7, 8, "Trade");

            SelectMail select = new SelectMail();
            // The filter selects the mail addressed to team 8, keyed by mail id.
            SelectMailCompletedEventArgs read = Run<SelectMailCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterMail(8)));
            SqlMail got = read.Result.Data[id];
            Assert.Equal("Trade", got.Subject);
            Assert.Equal("Say \"hello\"", got.Mail);
            Assert.Equal(7UL, got.IdFromTeam);
            // The same recipient twice makes one recipient row, else the mail would be read twice.
            Assert.True(read.Result.StatusInfoValue.Status, read.Result.StatusInfoValue.Message);

            SelectMail other = new SelectMail();
            // Team 9 received nothing, so the mail must not appear in its list.
            Assert.DoesNotContain(id, Run<SelectMailCompletedEventArgs>(h => other.Completed += h, () => other.DoWork(new SqlFilterMail(9))).Result.Data.Keys);
        }

        [Fact]
        public void DeleteMail_removes_the_mail_with_its_last_recipient()
        {
            // Team 10 is this mail's only recipient, so deleting that one recipient row leaves the
            // mail with none.
            ulong id = SendMail(7, 10, "Gone");

            DeleteMail delete = new DeleteMail();
            // this is passed as the user state so that the check below can tell it comes back
            // unchanged in the args.
            DeleteMailCompletedEventArgs deleted = Run<DeleteMailCompletedEventArgs>(h => delete.Completed += h, () => delete.DoWork(new SqlFilterMailRecipient { IdMail = id, IdToTeam = 10 }, this));
            Assert.True(deleted.Result.Status);
            Assert.Same(this, deleted.UserState);
            // The mail row itself is looked up by id in world 1 and must be gone, not just its
            // recipient row.
            Assert.Null(SqlQuery.SelectUnique<SqlMail, SqlTableMail>(new SqlFilter(id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World)));
        }

        [Fact]
        public void SavePlayerFavorite_replaces_the_team_favorites()
        {
            // Each save uses a fresh call instance for team 20 in world 1.
            Func<List<SqlInfoPlayerFavorite>, SavePlayerFavoriteCompletedEventArgs> save = list =>
            {
                SavePlayerFavorite call = new SavePlayerFavorite();
                return Run<SavePlayerFavoriteCompletedEventArgs>(h => call.Completed += h, () => call.DoWork(20, list, null, World));
            };
            Assert.True(save(new List<SqlInfoPlayerFavorite> { new SqlInfoPlayerFavorite { IdTeam = 20, IdPlayer = 1, IdPlayerType = 2, Number = 1 } }).Result.Status);
            // The second list holds a different player, so a save that appended instead of
            // replacing would leave two rows.
            Assert.True(save(new List<SqlInfoPlayerFavorite> { new SqlInfoPlayerFavorite { IdTeam = 20, IdPlayer = 5, IdPlayerType = 3, Number = 2 } }).Result.Status);

            SelectInfoPlayerFavorite select = new SelectInfoPlayerFavorite();
            SqlDictionaryInfoPlayerFavorite favorites = Run<SelectInfoPlayerFavoriteCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterInfoPlayerFavorite { IdTeam = 20 }, null, World)).Result;
            // Assert.Single fails unless the first save's row was removed.
            SqlInfoPlayerFavorite only = Assert.Single(favorites.Data.Values);
            Assert.Equal(5UL, only.IdPlayer);
        }

        [Fact]
        public void PurchaseItem_stays_unpaid_without_enough_cyans()
        {
            string common = DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon.Database;
            // Account 30 has 5 cyans and the item's price is set to 50, so the purchase must be
            // refused. INSERT OR REPLACE overwrites any price row the schema already ships.
            Execute(common, "INSERT INTO TableAccount (ID, Email, Password, Cyans, ExtraSlot, Login, IdSponsorship, IdSponsor, Token, FacebookId) VALUES (30, 'a@b', 'x', 5, 0, 'poor', 0, 0, '', '');"
                + "INSERT OR REPLACE INTO TablePurchasePrice (ID, Price) VALUES (" + (int)TypePurchase.MedicalCertificate + ", 50);");

            Func<uint, PurchaseItemCompletedEventArgs> buy = idAccount =>
            {
                PurchaseItem call = new PurchaseItem();
                SqlPurchase purchase = new SqlPurchase { IdAccount = idAccount, IdCharacter = 1, TypePurchase = TypePurchase.MedicalCertificate };
                return Run<PurchaseItemCompletedEventArgs>(h => call.Completed += h, () => call.DoWork((uint)World, purchase, null));
            };

            // 5 cyans is less than the price of 50.
            PurchaseItemCompletedEventArgs refused = buy(30);
            Assert.False(refused.Result.Status);
            Assert.Equal("POPUP_NOT_ENOUGH_CYANS", refused.Result.Message);
            // An unknown account is refused too.
            Assert.Equal("ERROR_COM", buy(999).Result.Message);

            // A refused purchase writes no purchase row to the world database and leaves the
            // account's cyans at 5 in the common database.
            Assert.Null(SqlQuery.SelectUnique<SqlPurchase, SqlTablePurchase>(new SqlFilterPurchase { IdAccount = 30 }, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World)));
            Assert.Equal(5u, SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(new SqlFilterAccount { Id = 30 }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon).Cyans);
        }

        [Fact]
        public void ProviderLite_SelectPlayerJoin_reads_the_world_players()
        {
            // Every column SqlTablePlayer reads back is set: Surname and Name, world 1, 0 elsewhere.
            string[] fields = new SqlTablePlayer().GetField().Split(',').Select(f => f.Trim()).ToArray();
            // For example, the fields Surname, Name, IdWorld and Age would get 'Doe', 'Joe', 1 and
            // 0, in the same order as the column list.
            string values = string.Join(", ", fields.Select(f => f == "Surname" ? "'Doe'" : f == "Name" ? "'Joe'" : f == "IdWorld" ? "1" : "0"));
            Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World).Database, "INSERT INTO TablePlayer (ID, " + string.Join(", ", fields) + ") VALUES (40, " + values + ");");

            // ProviderLite is called directly and returns its result without a Completed event.
            SqlDictionaryPlayerJoin players = new ProviderLite().SelectPlayerJoin(new SqlFilterPlayerJoin { Id = 40 });

            Assert.True(players.StatusInfoValue.Status, players.StatusInfoValue.Message);
            Assert.Equal("Doe", Assert.Single(players.Data.Values).Surname);
        }

        [Fact]
        public void The_search_page_reads_the_pro_free_agents_and_the_players_their_team_lists()
        {
            // Pro players (ID, Surname, Name, IdWorld, TypeLeague, IdTeam; the other 57 columns 0):
            // 8201 without a team, 8202 listed by his team, 8203 only offered for.
            string rest = string.Concat(Enumerable.Repeat(", 0", 57));
            // The INSERT is positional, so it relies on the table's column order: six named values
            // and then 57 zeros. 8203 appears in TableTransfert only as an offer from team 8006
            // (IsOffer 1), while 8202 is listed by his own team 8005 (IsOffer 0).
            Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World).Database,
                "INSERT INTO TablePlayer VALUES (8201, 'A', 'Free', 1, 1, 0" + rest + "), (8202, 'B', 'Listed', 1, 1, 8005" + rest + "), (8203, 'C', 'Offered', 1, 1, 8005" + rest + ");"
                + "INSERT INTO TableTransfert (IdTeam, IdPlayer, IsOffer, IdWorld) VALUES (8005, 8202, 0, 1), (8006, 8203, 1, 1);");

            // SearchPlayersView.UpdatePlayerList's free agent and transferable selects.
            SelectPlayer free = new SelectPlayer();
            // IdTeam 0 selects the players without a team, which is why 8201 is found and 8202 is
            // not.
            ulong[] freeIds = Run<SelectPlayerCompletedEventArgs>(h => free.Completed += h,
                () => free.DoWork(new SqlFilterPlayer { IdTeam = 0, IdWorld = World, League = TypeLeague.PRO }, null)).Result.Data.Keys.ToArray();
            SelectPlayerTransferable listed = new SelectPlayerTransferable();
            SqlDictionaryPlayerJoin transferables = Run<SelectPlayerTransferableCompletedEventArgs>(h => listed.Completed += h,
                () => listed.DoWork(new SqlFilterPlayerJoin { IdWorld = World, League = TypeLeague.PRO, IsTransfer = false }, null)).Result;

            Assert.Contains(8201UL, freeIds);
            Assert.DoesNotContain(8202UL, freeIds);
            Assert.True(transferables.StatusInfoValue.Status, transferables.StatusInfoValue.Message);
            // Only ids above 8200 are compared, which ignores players shipped with the world, so
            // the listed 8202 must appear and the merely offered 8203 must not.
            Assert.Equal(new ulong[] { 8202 }, transferables.Data.Keys.Where(id => id > 8200).ToArray());
        }

        [Fact]
        public void GetPlayerStat_completes_both_calls_ComparaisonView_starts_together()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            List<object> states = new List<object>();
            // Counts down once per Completed, so the wait succeeds only if both calls complete.
            CountdownEvent done = new CountdownEvent(2);
            GetPlayerStat get = new GetPlayerStat();
            // The lock is needed because both Completed handlers can run on pool threads at the
            // same time.
            get.Completed += (sender, e) => { lock (states) states.Add(e.UserState); done.Signal(); };
            // ComparaisonView.GetStatPlayers: one call per compared player, on its one instance.
            get.DoWork(new SqlFilterStatAgrPlayer { IdPlayer = 1 }, "first", World);
            get.DoWork(new SqlFilterStatAgrPlayer { IdPlayer = 2 }, "second", World);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            // Completion order is not fixed, so the user states are sorted before comparing.
            Assert.Equal(new object[] { "first", "second" }, states.OrderBy(s => s));
        }

        [Fact]
        public void GetPlayerStat_reports_a_world_with_no_database_as_its_error()
        {
            GetPlayerStat get = new GetPlayerStat();
            // World 99 has no database; the user state must still come back with the error.
            GetPlayerStatCompletedEventArgs done = RunWork<GetPlayerStatCompletedEventArgs>(h => get.Completed += h, get, "base_op", new SqlFilterStatAgrPlayer { IdPlayer = 1 }, "state", (ulong)99);
            Assert.NotNull(done.Error);
            Assert.Equal("state", done.UserState);
        }

        [Fact]
        public void SelectInfoCurrent_reports_a_filter_with_no_world_as_its_error()
        {
            SelectInfoCurrent select = new SelectInfoCurrent();
            // An empty filter carries no world, and the call reports that as an
            // InvalidOperationException in Error rather than throwing.
            SelectInfoCurrentCompletedEventArgs done = RunWork<SelectInfoCurrentCompletedEventArgs>(h => select.Completed += h, select, "op", new SqlFilterInfoCurrent(), "state");
            Assert.IsType<InvalidOperationException>(done.Error);
            Assert.Equal("state", done.UserState);
        }

        [Fact]
        public void SelectChampionship_reports_a_filter_with_no_world_as_its_error()
        {
            SelectChampionship select = new SelectChampionship();
            SelectChampionshipCompletedEventArgs done = RunWork<SelectChampionshipCompletedEventArgs>(h => select.Completed += h, select, "op", new SqlFilterChampionship(), "state");
            Assert.IsType<InvalidOperationException>(done.Error);
        }

        [Fact]
        public void GetBudgetDetail_and_BuyBudget_report_a_team_the_world_does_not_hold_as_their_error()
        {
            GetBudgetDetail detail = new GetBudgetDetail();
            // Team 999999 is not in world 1, and both budget calls report that through Error.
            Assert.NotNull(RunWork<GetBudgetDetailCompletedEventArgs>(h => detail.Completed += h, detail, "op", 999999u, "state", World).Error);
            BuyBudget buy = new BuyBudget();
            Assert.NotNull(RunWork<BuyBudgetCompletedEventArgs>(h => buy.Completed += h, buy, "op", 999999u, "state", World).Error);
        }

        [Fact]
        public void SelectNews_reports_a_filter_with_no_world_as_its_error()
        {
            SelectNews select = new SelectNews();
            SelectNewsCompletedEventArgs done = RunWork<SelectNewsCompletedEventArgs>(h => select.Completed += h, select, "op", new SqlFilterNews(), "state");
            Assert.IsType<InvalidOperationException>(done.Error);
            Assert.Equal("state", done.UserState);
        }

        [Fact]
        public void InsertAccountHandler_reports_a_failed_insert_as_its_error()
        {
            InsertAccountHandler insert = new InsertAccountHandler();
            // No account to insert: InsertAccount throws as it reads it.
            InsertAccountHandlerCompletedEventArgs done = RunWork<InsertAccountHandlerCompletedEventArgs>(h => insert.Completed += h, insert, "op", "state", null, "Welcome", "Password: ");
            // The account argument is null, so the failure reaches Completed as a
            // NullReferenceException with the user state kept.
            Assert.IsType<NullReferenceException>(done.Error);
            Assert.Equal("state", done.UserState);
        }
    }
}
