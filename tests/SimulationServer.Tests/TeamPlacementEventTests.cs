using Sanford.StateMachineToolkit;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Events;
using Xunit;

namespace SimulationServer.Tests
{
    /// <summary>
    /// Team's placement transition (Team's constructor) run on TeamData: Team itself holds a
    /// Media3D field (Direction), so the transition is rebuilt here and its action casts args[0]
    /// as Team.OnPlacement does.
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
    }
}
