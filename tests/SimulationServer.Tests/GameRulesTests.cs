using SimulationServer.Simulation;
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
            Assert.Equal(expected, _rules.GetRuleResult(zone, ball, action));
        }
    }
}
