/*
 * Checks three data calls behind the team screens against the shared world-1 database: the
 * game-plan clamps, the draft recap join and the league injury list. The first two tests wait for
 * Completed by hand: they clear the synchronization context, store the event args in the handler
 * and block on a ManualResetEventSlim with a 30-second limit. The third test uses
 * DataBaseLiteTests.Run for the same subscribe, start and wait sequence. The constructor runs on
 * every test instance, but DataBaseLiteTests' static constructor builds the databases only once.
 */
using System;
using System.Linq;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The data calls behind the client's team screens, on the databases DataBaseLiteTests makes.
    /// </summary>
    public class TeamScreensTests
    {
        public TeamScreensTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        [Fact]
        public void GetListClampGamePlanLight_gives_a_plan_for_each_playbook_of_the_game_plan_light()
        {
            // With no synchronization context the Completed event cannot be queued back to this
            // thread, which is about to block on the wait below.
            SynchronizationContext.SetSynchronizationContext(null);
            GetListClampGamePlanLightCompletedEventArgs result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            GetListClampGamePlanLight clamp = new GetListClampGamePlanLight();
            clamp.Completed += (sender, e) => { result = e; done.Set(); };
            clamp.DoWork(1, null, 1);
            // Wait returns false after 30 seconds, which fails the test instead of letting a
            // handler that never completes hang the run.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            // The error is checked first so that a failed call is reported as such before its
            // result is read.
            Assert.Null(result.Error);

            // GamePlanLightView clamps its sliders around the plan of the playbook chosen, from the
            // offensive ones (POWER_FOOTBALL to I_FORM) and the defensive ones (UNIVERSAL to
            // THREE_THREE_FIVE).
            TypeGameClass[] playbooks = Enumerable.Range((int)TypeGameClass.POWER_FOOTBALL, TypeGameClass.I_FORM - TypeGameClass.POWER_FOOTBALL + 1)
                .Concat(Enumerable.Range((int)TypeGameClass.UNIVERSAL, TypeGameClass.THREE_THREE_FIVE - TypeGameClass.UNIVERSAL + 1))
                .Select(i => (TypeGameClass)i).ToArray();
            // Enumerable.Range(first, last - first + 1) includes both ends of each enum range, so
            // the expected list holds every offensive playbook followed by every defensive one, in
            // that order.
            Assert.Equal(playbooks, result.Result.Select(plan => plan.TypePlaybook.Value).ToArray());
            // Every plan returned must carry a PassRun of 50.
            Assert.All(result.Result, plan => Assert.Equal(50, plan.PassRun));
        }

        [Fact]
        public void SelectDraftRoundJoin_reads_the_season_picks_for_the_draft_recap()
        {
            SqlHandler handler = new SqlHandler(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1));
            handler.OpenConnection();
            // SqlExecuteNonQuery returns whether the batch succeeded. The team belongs to world 99
            // while its draft round is in world 1, season 1999, lap 2, with no player set.
            Assert.True(handler.SqlExecuteNonQuery("INSERT INTO TableTeam (ID, Name, City, IdWorld) VALUES (7001, 'Bears', 'Austin', 99);"
                + "INSERT INTO TableDraftRound (IdWorld, Season, TypeLeague, Lap, IdTeam) VALUES (1, 1999, 1, 2, 7001);"));
            handler.TerminateConnection();

            SynchronizationContext.SetSynchronizationContext(null);
            SelectDraftRoundJoinCompletedEventArgs result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            SelectDraftRoundJoin select = new SelectDraftRoundJoin();
            select.Completed += (sender, e) => { result = e; done.Set(); };
            // The filter's TypeLeague.PRO must select the round inserted with TypeLeague 1 in
            // season 1999.
            select.DoWork(new SqlFilterDraftRound { IdWorld = 1, Season = 1999, TypeLeague = TypeLeague.PRO }, null);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

            // The joined select orders by the round's own ID: players and teams have one too.
            Assert.True(result.Result.StatusInfoValue.Status, result.Result.StatusInfoValue.Message);
            SqlDraftRoundJoin pick = Assert.Single(result.Result.Data.Values);
            Assert.Equal((ushort)2, pick.Lap);
            // The team name is expected as "City, Name". The player name is expected to be empty
            // because the round has no player.
            Assert.Equal("Austin, Bears", pick.FullTeamName);
            Assert.Equal(string.Empty, pick.FullPlayerName);
        }

        [Fact]
        public void SelectPlayerJoinLight_reads_the_league_injured_players_for_the_league_injuries_list()
        {
            // Two injured players of the pro league on two teams, a healthy one, and an injured
            // university player (ID, Surname, Name, IdWorld, TypeLeague, IdTeam; the other 57
            // columns 0).
            string rest = string.Concat(Enumerable.Repeat(", 0", 57));
            // Four players with 57 zero columns each; injuries are inserted for 8101, 8102 (pro
            // league) and 8104 (university), while 8103 stays healthy.
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1).Database,
                "INSERT INTO TablePlayer VALUES (8101, 'A', 'Pro', 1, 1, 8001" + rest + "), (8102, 'B', 'Pro', 1, 1, 8002" + rest + "), "
                + "(8103, 'C', 'Fit', 1, 1, 8001" + rest + "), (8104, 'D', 'Uni', 1, 2, 8003" + rest + ");"
                + "INSERT INTO TablePlayerInjury (IdPlayer, TypeInjury, Duration, IsSerious, TimeOff, Day) VALUES (8101, 1, 3, 0, 0, 1), (8102, 2, 5, 0, 1, 1), (8104, 1, 2, 0, 0, 1);");

            // InjuriesView's filter for the league's list (SelectedTeam 0).
            SelectPlayerJoinLight select = new SelectPlayerJoinLight();
            // Filter as InjuriesView builds it for the whole league: world 1, pro league and
            // players with an injury row.
            SelectPlayerJoinLightCompletedEventArgs result = DataBaseLiteTests.Run<SelectPlayerJoinLightCompletedEventArgs>(h => select.Completed += h,
                () => select.DoWork(new SqlFilterPlayerJoin { IdWorld = 1, League = TypeLeague.PRO, InjuryNotNull = true }, null, 1));

            Assert.Null(result.Error);
            Assert.True(result.Result.StatusInfoValue.Status, result.Result.StatusInfoValue.Message);
            // Only ids above 8100 are compared, so players below that range inserted elsewhere in
            // the shared database do not matter. 8103 is healthy and 8104 plays in the university
            // league, so only 8101 and 8102 should come back.
            Assert.Equal(new ulong[] { 8101, 8102 }, result.Result.Data.Values.Select(player => player.Id).Where(id => id > 8100).OrderBy(id => id).ToArray());
            // Every returned player, not only these two, must carry an injury among its joined
            // objects.
            Assert.All(result.Result.Data.Values, player => Assert.NotNull(player.SqlObjectJoin.OfType<Server.Sql.Object.SqlPlayerInjury>().FirstOrDefault()));
        }
    }
}
