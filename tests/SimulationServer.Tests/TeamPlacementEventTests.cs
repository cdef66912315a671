using Sanford.StateMachineToolkit;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Events;
using Xunit;

namespace SimulationServer.Tests
{
    /// <summary>
    /// Team's placement transition (Team's constructor) run on TeamData, and the match's time-out
    /// on MatchData: Team and Match hold Media3D fields, so the transitions are rebuilt here and
    /// their actions cast args[0] as Team.OnPlacement and Match.OnTimeOut do. TeamData hands the
    /// stand-in an object[], MatchData the argument alone.
    /// </summary>
    public class TeamPlacementEventTests
    {
        [Fact]
        public void ThePlacementActionReadsTheArgumentTeamDataSends()
        {
            var machine = new PassiveStateMachine();
            var data = new TeamData();
            var initial = new State((int)Team.StateID.Initial);
            var placement = new State((int)Team.StateID.Placement);
            bool? offensive = null;
            machine.DefineTransition((int)Team.EventID.Placement, initial, placement, (args, d) => offensive = ((EvArgTeamPlacement)args[0]).offensive);
            data.Initialize(initial, data);

            data.Send(Team.EventID.Placement, new EvArgTeamPlacement(true));
            machine.Execute(data);

            Assert.Equal(true, offensive);
            Assert.Equal((int)Team.StateID.Placement, data.CurrentStateID);
        }

        [Fact]
        public void TheTimeOutActionReadsTheArgumentMatchDataSends()
        {
            var machine = new PassiveStateMachine();
            var data = new MatchData();
            var game = new State((int)Match.StateID.Game);
            int? team = null;
            machine.DefineTransition((int)Match.EventID.TimeOut, game, null, (args, d) => team = ((EvArgTimeOut)args[0]).teamIndex);
            data.Initialize(game, data);

            data.Send(Match.EventID.TimeOut, new EvArgTimeOut(1));
            machine.Execute(data);

            Assert.Equal(1, team);
        }
    }
}
