/*
 * Runs the scouting lists, the short-list removal and the account update through the same handler
 * calls the client makes, on the shared databases built by DataBaseLiteTests. Each handler is
 * driven through DataBaseLiteTests.Run, which subscribes to Completed, calls DoWork and returns
 * the completed event args. Each test works on its own team id (88, 89, 91) or its own account, so
 * the selects filtered by team or id see only that test's rows. The scout tests insert their rows
 * through AddToScout and then read them back with the select handlers that ScoutView and
 * ScoutListCommon use.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DataBaseLite.Account;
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
    /// The scouting page's two player lists (ScoutView), the team's scout rows (ScoutListCommon),
    /// the short list's Remove and the account form's update (AccountCreation), through the calls
    /// the client makes.
    /// </summary>
    public class ScoutListAccountTests
    {
        /// <summary>
        /// World id used for every world-database call in this class.
        /// </summary>
        private const uint World = 1;

        static ScoutListAccountTests()
        {
            // Ensures the shared databases exist before any test runs; a static constructor runs
            // at most once, however many classes trigger it.
            RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        [Fact]
        public void The_to_scout_list_holds_the_queued_player_and_the_scouted_list_the_other()
        {
            const uint team = 88;
            // Takes the player table's column list from SqlTablePlayer.GetField and trims each
            // comma-separated name, so the insert below adapts to the columns the table declares.
            string[] fields = new SqlTablePlayer().GetField().Split(',').Select(f => f.Trim()).ToArray();
            foreach (ulong id in new ulong[] { 51, 52 })
            {
                // Surname and Name get 'P' plus the id (for id 51, 'P51'), IdWorld gets 1 and
                // every other column gets 0; ID is listed separately in the insert.
                string values = string.Join(", ", fields.Select(f => f == "Surname" || f == "Name" ? "'P" + id + "'" : f == "IdWorld" ? "1" : "0"));
                DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(World).Database, "INSERT INTO TablePlayer (ID, " + string.Join(", ", fields) + ") VALUES (" + id + ", " + values + ");");
            }
            // ScoutListCommon: AddToScoutList queues a player, the scheduler's day marks a scouted one.
            foreach (SqlTeamScout.ScoutState state in new[] { SqlTeamScout.ScoutState.InScoutList, SqlTeamScout.ScoutState.Scouted })
            {
                AddToScout add = new AddToScout();
                // Player 51 is queued (InScoutList) and player 52 is marked Scouted, both for team
                // 88.
                SqlTeamScout scout = new SqlTeamScout { IdTeam = team, IdPlayer = state == SqlTeamScout.ScoutState.InScoutList ? 51UL : 52UL, Scouted = (ushort)state, Season = 1, Day = 1 };
                StatusInfo added = DataBaseLiteTests.Run<AddToScoutCompletedEventArgs>(h => add.Completed += h, () => add.DoWork(scout, null, World)).Result;
                Assert.True(added.Status, added.Message);
            }

            // ScoutView.UpdateToScoutList and UpdateScoutedGridList.
            System.Func<bool?, ulong[]> list = diff =>
            {
                SelectPlayerScouted select = new SelectPlayerScouted();
                // Same team and base state for both lists; only ScoutedDiff changes between the
                // queued-list call and the scouted-list call.
                SqlFilterPlayerJoin filter = new SqlFilterPlayerJoin { ScoutIdTeam = team, Scouted = (ushort)SqlTeamScout.ScoutState.InScoutList, ScoutedDiff = diff, IdWorld = World };
                SqlDictionaryPlayerJoin players = DataBaseLiteTests.Run<SelectPlayerScoutedCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(filter, null)).Result;
                Assert.True(players.StatusInfoValue.Status, players.StatusInfoValue.Message);
                // The dictionary's keys are the player ids, which the asserts compare with the ids
                // inserted above.
                return players.Data.Keys.ToArray();
            };
            // With ScoutedDiff null the test expects only the queued player 51, and with
            // ScoutedDiff true only the scouted player 52.
            Assert.Equal(new ulong[] { 51 }, list(null));
            Assert.Equal(new ulong[] { 52 }, list(true));
        }

        [Fact]
        public void The_scout_list_loads_the_teams_queued_and_scouted_rows_only()
        {
            // Team 89 gets two rows; the third row belongs to team 90 with state ScoutedNextWeek
            // and must not appear in team 89's load.
            const uint team = 89;
            // A queued and a scouted player of the team, and another team's scout row.
            foreach (SqlTeamScout scout in new[] {
                new SqlTeamScout { IdTeam = team, IdPlayer = 61, Scouted = (ushort)SqlTeamScout.ScoutState.InScoutList, Season = 1, Day = 1 },
                new SqlTeamScout { IdTeam = team, IdPlayer = 62, Scouted = (ushort)SqlTeamScout.ScoutState.Scouted, Season = 1, Day = 1 },
                new SqlTeamScout { IdTeam = team + 1, IdPlayer = 63, Scouted = (ushort)SqlTeamScout.ScoutState.ScoutedNextWeek, Season = 1, Day = 1 } })
            {
                AddToScout add = new AddToScout();
                StatusInfo added = DataBaseLiteTests.Run<AddToScoutCompletedEventArgs>(h => add.Completed += h, () => add.DoWork(scout, null, World)).Result;
                Assert.True(added.Status, added.Message);
            }

            // ScoutListCommon.GetScoutedPlayerList for the current team, as ScoutView.Init and
            // SearchPlayersView.Init ask it: a second add of the queued player finds his row (its id)
            // and changes it (A_scout_assignment_changed_twice_keeps_one_row); no player being
            // scouted, four free scouts.
            SelectTeamScout select = new SelectTeamScout();
            // Ordering by IdPlayer makes the comparison independent of the dictionary's order.
            SqlTeamScout[] loaded = DataBaseLiteTests.Run<SelectTeamScoutCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterTeamScout { IdTeam = team }, null, World)).Result.Data.Values.OrderBy(r => r.IdPlayer).ToArray();
            // Each row is rendered as its player id and the enum name of its state, e.g.
            // "61:InScoutList", so a row with the wrong player or state fails the comparison.
            Assert.Equal(new[] { "61:InScoutList", "62:Scouted" }, loaded.Select(r => r.IdPlayer + ":" + (SqlTeamScout.ScoutState)r.Scouted));
            // Every loaded row must carry its database id, which a later update needs to change
            // the row in place rather than add a new one.
            Assert.All(loaded, r => Assert.NotEqual(0ul, r.Id));
        }

        [Fact]
        public void Remove_on_the_short_list_deletes_the_players_row()
        {
            // Team 91 is used only here, so the final select sees just the two rows added by this
            // test.
            const uint team = 91;
            AddListToShortList add = new AddListToShortList();
            List<SqlTeamShortList> players = new List<SqlTeamShortList> { new SqlTeamShortList { IdTeam = team, IdPlayer = 71 }, new SqlTeamShortList { IdTeam = team, IdPlayer = 72 } };
            StatusInfo added = DataBaseLiteTests.Run<AddListToShortListCompletedEventArgs>(h => add.Completed += h, () => add.DoWork(players, null, World)).Result;
            Assert.True(added.Status, added.Message);

            // ShortList.ShortListRemovePlayer_ClickRemove's call, then ShortListCommon's load.
            RemoveFromShortList remove = new RemoveFromShortList();
            // RemoveFromShortList's Completed carries no result, so Run is typed on plain
            // AsyncCompletedEventArgs. The filter names both player 71 and team 91, which limits
            // the delete to that one row.
            DataBaseLiteTests.Run<AsyncCompletedEventArgs>(h => remove.Completed += h, () => remove.DoWork(new SqlFilterTeamShortList { IdPlayer = 71, IdTeam = (ulong)team }, (ulong)World));
            SelectShortList select = new SelectShortList();
            SqlDictionaryTeamShortList left = DataBaseLiteTests.Run<SelectShortListCompletedEventArgs>(h => select.Completed += h, () => select.DoWork(new SqlFilterTeamShortList { IdTeam = team }, null, World)).Result;
            // IdPlayer is nullable, hence the ulong?[] expectation; only player 72 must remain.
            Assert.Equal(new ulong?[] { 72 }, left.Data.Values.Select(r => r.IdPlayer));
        }

        [Fact]
        public void An_account_update_that_carries_cyans_leaves_them_unchanged()
        {
            // The account is inserted directly in the common database with 7 cyans and no extra
            // slot, and these values must survive the update.
            StatusInfo inserted = SqlQuery.Insert<SqlTableAccount>(new SqlAccount { Email = "u@c", Password = "old", Cyans = 7, ExtraSlot = false, Login = "upd", IdSponsorship = 0, IdSponsor = 0 }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            Assert.True(inserted.Status, inserted.Message);

            // AccountCreation's update: both accounts encrypted, the new one here with cyans too.
            SqlAccount old = new SqlAccount { Email = CryptographyTool.Instance.EncryptAESToBase64("u@c"), Password = CryptographyTool.Instance.EncryptAESToBase64("old") };
            // The new account asks for 100000 cyans and an extra slot; the asserts below expect
            // both to be ignored while the password changes.
            SqlAccount changed = new SqlAccount { Email = CryptographyTool.Instance.EncryptAESToBase64("u@c"), Password = CryptographyTool.Instance.EncryptAESToBase64("newer"), Cyans = 100000, ExtraSlot = true };
            UpdateAccountHandler update = new UpdateAccountHandler();
            // The handler receives the old and the new account, both with AES/Base64-encrypted
            // email and password, as the account form sends them.
            StatusInfo updated = DataBaseLiteTests.Run<UpdateAccountHandlerCompletedEventArgs>(h => update.Completed += h, () => update.DoWork(null, old, changed)).Result;
            Assert.True(updated.Status, updated.Message);

            // Reads the stored row back by the id returned from the insert.
            SqlAccount account = SqlQuery.SelectUnique<SqlAccount, SqlTableAccount>(new SqlFilterAccount { Id = inserted.Id }, DataBaseLite.DBConfig.DBConfig.ConnectionParametersCommon);
            Assert.Equal(7u, account.Cyans);
            Assert.False(account.ExtraSlot);
            IsPasswordCorrect login = new IsPasswordCorrect();
            // Logging in with the new password must succeed, which shows that the update did apply
            // the password while leaving cyans and extra slot alone.
            SqlAccount newLogin = new SqlAccount { Email = old.Email, Password = CryptographyTool.Instance.EncryptAESToBase64("newer") };
            Assert.True(DataBaseLiteTests.Run<IsPasswordCorrectCompletedEventArgs>(h => login.Completed += h, () => login.DoWork(null, newLogin)).Result.Status);
        }
    }
}
