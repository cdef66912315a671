using System;
using System.Linq;
using System.Threading;
using Server.Sql;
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
            SynchronizationContext.SetSynchronizationContext(null);
            GetListClampGamePlanLightCompletedEventArgs result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            GetListClampGamePlanLight clamp = new GetListClampGamePlanLight();
            clamp.Completed += (sender, e) => { result = e; done.Set(); };
            clamp.DoWork(1, null, 1);
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(result.Error);

            // GamePlanLightView clamps its sliders around the plan of the playbook chosen, from the
            // offensive ones (OffensiveBalanced to OffensiveDominant) and the defensive ones.
            TypeGameClass[] playbooks = Enumerable.Range((int)TypeGameClass.OffensiveBalanced, TypeGameClass.OffensiveDominant - TypeGameClass.OffensiveBalanced + 1)
                .Concat(Enumerable.Range((int)TypeGameClass.DefensiveBalanced, TypeGameClass.DefensiveDominant - TypeGameClass.DefensiveBalanced + 1))
                .Select(i => (TypeGameClass)i).ToArray();
            Assert.Equal(playbooks, result.Result.Select(plan => plan.TypePlaybook.Value).ToArray());
            Assert.All(result.Result, plan => Assert.Equal(50, plan.PassRun));
        }
    }
}
