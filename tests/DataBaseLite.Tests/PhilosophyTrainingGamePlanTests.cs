/*
 * Runs the data calls of the philosophy, training and game plan pages against world 1: two
 * SelectBonusGM calls started together on one instance, RegisterTraining with one training of
 * every kind, and GetGamePlanCriteria for a team that has no criteria yet. The results are checked
 * against rows read back with SqlQuery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Xunit;

namespace DataBaseLite.Tests
{
    /// <summary>
    /// The data calls of the philosophy, training and game plan pages, on the world DataBaseLiteTests
    /// makes.
    /// </summary>
    public class PhilosophyTrainingGamePlanTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test; only the
        /// first RunClassConstructor actually runs DataBaseLiteTests' static constructor.
        /// </summary>
        public PhilosophyTrainingGamePlanTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(DataBaseLiteTests).TypeHandle);
        }

        [Fact]
        public void SelectBonusGM_completes_the_offense_and_the_defense_call_PhilosophieView_starts_together()
        {
            // The thread blocks in done.Wait below, so no synchronization context is left in place
            // for the two completions to depend on.
            SynchronizationContext.SetSynchronizationContext(null);
            Dictionary<object, SqlDictionaryBonusGM> results = new Dictionary<object, SqlDictionaryBonusGM>();
            CountdownEvent done = new CountdownEvent(2);
            SelectBonusGM select = new SelectBonusGM();
            // One handler serves both calls: each result is keyed by the user state passed to
            // DoWork, the dictionary is locked because the completions may run at once, and each
            // completion signals the countdown once.
            select.Completed += (sender, e) => { lock (results) results[e.UserState] = e.Result; done.Signal(); };
            select.DoWork(new SqlFilterBonusGM { IsOffense = true }, "offense", 1);
            select.DoWork(new SqlFilterBonusGM { IsOffense = false }, "defense", 1);
            // The countdown starts at 2 and reaches zero only when both calls have completed; the
            // 30 second limit turns a lost completion into a failure instead of a hang.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));

            // Each side lists its general manager bonus, the first tier of its chain.
            Assert.True(Assert.Single(results["offense"].Data.Values).IsOffense);
            Assert.False(Assert.Single(results["defense"].Data.Values).IsOffense);
        }

        [Fact]
        public void RegisterTraining_stores_a_training_of_each_kind_the_training_page_offers()
        {
            // Team 7101 is used only by this test, so the trainings read back later are exactly
            // the ones sent.
            DataBaseLiteTests.Execute(DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1).Database,
                "INSERT INTO TableTeam (ID, Name, City, IdWorld, TypeLeague) VALUES (7101, 'Owls', 'Reno', 1, 1);");
            // TrainingView's sessions: the workshop and physical kinds train a group of players,
            // the video and scrimmage game kinds a play, the others a player (TrainingBoxView).
            TypeTraining[] groups = { TypeTraining.TEAM_PLAY, TypeTraining.ARM_TECHNIC, TypeTraining.HAND_TECHNIC,
                TypeTraining.FOOT_TECHNIC, TypeTraining.KICK_TECHNIC, TypeTraining.PROGRESSION, TypeTraining.RECOVERY, TypeTraining.STAMINA };
            TypeTraining[] games = { TypeTraining.OFFENSIVE_GAME_FIT, TypeTraining.DEFENSIVE_GAME_FIT, TypeTraining.SPECIAL_TEAM_GAME_FIT,
                TypeTraining.SCRIMMAGE_OFFENSE, TypeTraining.SCRIMMAGE_DEFENSE, TypeTraining.SCRIMMAGE_SPECIAL_TEAM };
            TypeTraining[] players = { TypeTraining.OFFENSIVE_PLAYER_ANALYSIS, TypeTraining.DEFENSIVE_PLAYER_ANALYSIS,
                TypeTraining.OFFENSIVE_PLAYER_FIT, TypeTraining.DEFENSIVE_PLAYER_FIT, TypeTraining.ADVISE_OFFENSIVE_PLAYER,
                TypeTraining.ADVISE_DEFENSIVE_PLAYER, TypeTraining.CHOOSE_OFFENSIVE_LEADER, TypeTraining.CHOOSE_DEFENSIVE_LEADER };
            // Fills only the fields a kind uses: SCRIMMAGE_OFFENSE gets IdGame 1 with IdPlayer 0
            // and both groups undefined, TEAM_PLAY gets groups WR and TE with no player or play.
            Func<TypeTraining, SqlTraining> training = kind => new SqlTraining
            {
                IdTeam = 7101, TypeManager = TypeManager.HEAD_COACH, TypeTraining = kind,
                IdPlayer = players.Contains(kind) ? 5UL : 0, IdGame = games.Contains(kind) ? 1U : 0,
                TypePlayerGroup1 = groups.Contains(kind) ? TypePlayerGroup.WR : TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED,
                TypePlayerGroup2 = groups.Contains(kind) ? TypePlayerGroup.TE : TypePlayerGroup.TYPE_PLAYERGROUPE_UNDEFINED,
            };
            // 8 group kinds, 6 game kinds and 8 player kinds, 22 trainings in all, each kind once.
            TypeTraining[] kinds = groups.Concat(games).Concat(players).ToArray();

            RegisterTraining register = new RegisterTraining();
            RegisterTrainingCompletedEventArgs result = DataBaseLiteTests.Run<RegisterTrainingCompletedEventArgs>(
                h => register.Completed += h, () => register.DoWork(kinds.Select(training).ToList(), new List<SqlTraining>(), 1));

            Assert.True(result.Result.Status, result.Result.Message);
            SqlDictionaryTraining stored = SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(
                new SqlFilterTraining { IdTeam = 7101 }, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1));
            // Both sides are sorted, so storage order does not matter, while a missing or doubled
            // kind still fails.
            Assert.Equal(kinds.OrderBy(k => k), stored.DataList.Select(t => t.TypeTraining.Value).OrderBy(k => k));
            foreach (SqlTraining t in stored.DataList)
            {
                // Each kind occurs once, so the training sent for a stored row can be rebuilt from
                // its kind alone.
                SqlTraining sent = training(t.TypeTraining.Value);
                // Comparing object arrays checks the four fields in one assert.
                Assert.Equal(new object[] { sent.IdPlayer, sent.IdGame, sent.TypePlayerGroup1, sent.TypePlayerGroup2 },
                    new object[] { t.IdPlayer, t.IdGame, t.TypePlayerGroup1, t.TypePlayerGroup2 });
            }
        }

        [Fact]
        public void GetGamePlanCriteria_stores_the_general_criteria_and_its_plan_of_a_team_that_has_none()
        {
            // Team 7102 has no criteria before the first pass; the second pass, for SPECIAL, runs
            // with the OFFENSE rows already stored.
            foreach (TypeGamePlan type in new[] { TypeGamePlan.OFFENSE, TypeGamePlan.SPECIAL })
            {
                GetGamePlanCriteria get = new GetGamePlanCriteria();
                GetGamePlanCriteriaCompletedEventArgs result = DataBaseLiteTests.Run<GetGamePlanCriteriaCompletedEventArgs>(
                    h => get.Completed += h, () => get.DoWork(new SqlFilterGamePlanCriteria { IdTeam = 7102, TypeGamePlan = type }, null, 1));

                Assert.True(result.Result.StatusInfoValue.Status, result.Result.StatusInfoValue.Message);
                SqlGamePlanCriteria criteria = Assert.Single(result.Result.Data.Values);
                Assert.Equal(type, criteria.TypeGamePlan);
                // The stored criteria is of the type asked for and has the empty attempt, the
                // general criteria.
                Assert.Equal(TypeAttempt.Empty, criteria.TypeAttempt);
                // The plan GamePlanGenericView.SetCriteria shows is the offensive row of the criteria.
                SqlDictionaryGamePlanOffensive plans = SqlQuery.Select<SqlTableGamePlanOffensive, SqlDictionaryGamePlanOffensive>(
                    new SqlFilterGamePlan { IdTeam = 7102 }, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(1));
                // Both passes store plans under team 7102, so the plan is picked by its criteria
                // id, and exactly one must point at it.
                Assert.Single(plans.Data.Values, plan => plan.IdCriteria == criteria.Id);
            }
        }
    }
}
