/*
 * Drives three states through MatchData's event queue and checks a log of entry, exit and action
 * callbacks: the order in which a transition calls them, the state it ends in, that a priority
 * event goes first, and that an event with no transition is dropped.
 */
using System.Collections.Generic;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation;
using Xunit;

namespace SimulationServer.Tests
{
    /// <summary>
    /// The match's own machine table (Match's constructor) run on MatchData: Match itself holds
    /// Media3D fields, so the table is rebuilt here with the same states and transitions.
    /// </summary>
    public class MatchStateMachineTests
    {
        private readonly List<string> _log = new List<string>();
        private readonly PassiveStateMachine _machine = new PassiveStateMachine();
        private readonly MatchData _data = new MatchData();

        public MatchStateMachineTests()
        {
            // Going by the logged names, State takes the id, then the entry, exit and update
            // actions.
            var gameTransition = new State((int)Match.StateID.GameTransition, d => _log.Add("enter transition"), d => _log.Add("exit transition"), d => _log.Add("update transition"));
            var placement = new State((int)Match.StateID.Placement, d => _log.Add("enter placement"), null, null);
            var game = new State((int)Match.StateID.Game, d => _log.Add("enter game"), d => _log.Add("exit game"), null);
            // The action runs after the source's exit and before the target's entry, so "over"
            // comes between "exit game" and "enter transition".
            _machine.DefineTransition((int)Match.EventID.GameTransition, game, gameTransition, (a, d) => _log.Add("over"));
            _machine.DefineTransition((int)Match.EventID.Placement, gameTransition, placement, null);
            _machine.DefineTransition((int)Match.EventID.Game, placement, game, null);
            // A null target keeps the machine in game with no exit or entry; sending null makes
            // a[0] null, so this logs "snap True".
            _machine.DefineTransition((int)Match.EventID.Snap, game, null, (a, d) => _log.Add("snap " + (a[0] == null)));
            _data.Initialize(gameTransition, _data);
        }

        private void Run()
        {
            // The loop relies on each Execute taking an event off eventDeque, or it would never
            // end.
            while (_data.eventDeque.Count > 0)
                _machine.Execute(_data);
        }

        [Fact]
        public void APlayGoesThroughPlacementAndGameBackToTransition()
        {
            _data.Send(Match.EventID.Placement, null);
            _data.Send(Match.EventID.Game, null);
            _data.Send(Match.EventID.Snap, null);
            _data.Send(Match.EventID.GameTransition, null);
            Run();

            Assert.Equal(new[] { "enter transition", "exit transition", "enter placement", "enter game", "snap True", "exit game", "over", "enter transition" }, _log);
            Assert.Equal((int)Match.StateID.GameTransition, _data.CurrentStateID);
        }

        [Fact]
        public void PriorityEventGoesFirstAndAnEventTheStateLacksIsDropped()
        {
            _data.Send(Match.EventID.Game, null);
            // The priority event is handled before Game, so the machine goes from transition to
            // placement and then to game.
            _data.SendPriority(Match.EventID.Placement, null);
            Run();
            Assert.Equal((int)Match.StateID.Game, _data.CurrentStateID);

            // game has no Placement transition, so the event is consumed, nothing is logged and
            // the state stays game.
            _data.Send(Match.EventID.Placement, null);
            Run();
            Assert.Equal((int)Match.StateID.Game, _data.CurrentStateID);

            _machine.Update(_data);
            _data.Reset();
            Assert.Equal(0, _data.eventDeque.Count);
        }
    }
}
