/*
 * Checks that the rule table gives the expected result for six zone, ball and action cases, and
 * checks two Physic formulas: the time to cover ten yards from a standstill, and the field-goal
 * angle at the speed GetFieldGoalMaxSpeed returns.
 */
using SimulationServer.Simulation;
using SimulationServer.Simulation.Formula;
using Xunit;
using Rule = SimulationServer.Simulation.GameRules.RuleResult;
using Zone = SimulationServer.Simulation.GameRules.ColZone;
using Ball = SimulationServer.Simulation.GameRules.ColBall;
using Action = SimulationServer.Simulation.GameRules.ColAction;

namespace SimulationServer.Tests
{
    public class GameRulesTests
    {
        private readonly GameRules _rules = new GameRules();

        [Theory]
        [InlineData(Zone.InField, Ball.CarryDefense, Action.Tackle, Rule.SwitchProgress)]
        [InlineData(Zone.InField, Ball.Floor, Action.Default, Rule.Fumble)]
        [InlineData(Zone.EndZoneDefense, Ball.CarryAttack, Action.Default, Rule.Touchdown)]
        [InlineData(Zone.EndZoneDefense, Ball.CarryAttack, Action.Punt, Rule.Touchback)]
        [InlineData(Zone.EndZoneAttack, Ball.CarryAttack, Action.Tackle, Rule.Safety)]
        [InlineData(Zone.OutSide, Ball.Air, Action.FieldGoal, Rule.FieldGoalFailed)]
        public void RuleTableGivesTheResultOfASituation(Zone zone, Ball ball, Action action, Rule expected)
        {
            // Each InlineData row is one case, and the rule table must give exactly the listed
            // result for it; for example, with the ball carried into the defense end zone, the
            // default action gives Touchdown but Punt gives Touchback.
            Assert.Equal(expected, _rules.GetRuleResult(zone, ball, action));
        }

        [Fact]
        public void RunningTenYardsFromRestTakesTheTenYardTime()
        {
            // 9.144 m is ten yards, the distance named in the test.
            float time = Physic.GetTimeAtLength(1.8f, 7.3152f, 9.144f, 0.02f, 0f);

            Assert.InRange(time, 1.7f, 1.9f);
        }

        [Fact]
        public void AFieldGoalThatClearsTheBarAtTheStartingAngleKeepsIt()
        {
            float speed = Physic.GetFieldGoalMaxSpeed(50f);

            // This is an exact equality, so the angle returned for that speed must be
            // FieldGoalAngle itself.
            Assert.Equal(Physic.FieldGoalAngle, Physic.GetFieldGoalAngle(speed, 40f));
        }
    }
}
