using Sanford.StateMachineToolkit;
using Server.Sql;
using Server.Sql.Join;
using SimulationServer.Simulation;
using SimulationServer.Simulation.Events;
using Xunit;

namespace SimulationServer.Tests
{
    /// <summary>
    /// A player's Pursuit sent as PlayerLogicDefense sends it, through AbstractPlayerFSMData's
    /// Send with no argument, queued before the machine is initialised (as Match.EnterPlacement
    /// queues the ball's Placement before BallFSM.InitData). PlayerLogicFSMData, AbstractPlayerLogic,
    /// BallData and BallFSM hold Media3D fields, so the data is a bare AbstractPlayerFSMData and
    /// the transition is rebuilt with an action that casts args[0] as AbstractPlayerLogic.OnPursuit does.
    /// </summary>
    public class PlayerEventTests
    {
        private class LogicData : AbstractPlayerFSMData
        {
        }

        [Fact]
        public void APursuitSentWithNoArgumentBeforeInitializeReachesItsActionAfterIt()
        {
            var machine = new PassiveStateMachine();
            var data = new LogicData();
            var pending = new State((int)AbstractPlayerLogic.StateID.Pending);
            var pursuit = new State((int)AbstractPlayerLogic.StateID.Pursuit);
            bool reached = false;
            EvArgOpponentBallTransmition opponentPass = null;
            machine.DefineTransition((int)Player.EventID.Pursuit, pending, pursuit, (args, d) =>
            {
                opponentPass = (EvArgOpponentBallTransmition)args[0];
                reached = true;
            });

            data.Send(Player.EventID.Pursuit);
            data.Initialize(pending, data);
            machine.Execute(data);

            Assert.True(reached);
            Assert.Null(opponentPass);
            Assert.Equal((int)AbstractPlayerLogic.StateID.Pursuit, data.CurrentStateID);
        }

        [Fact]
        public void AMotivationBonusForAPlayerOfFullMoralDoesNotThrow()
        {
            var player = new Player(new SqlPlayerJoin
            {
                IdPlayerType = Player_Type.QB, Height = 50f, Weight = 50f, Strenght = 50f, Speed = 50f, Acceleration = 50f, Agility = 50f,
                Jumping = 50f, Stamina = 50f, Resistance = 50f, Coordination = 50f, Intelligence = 50f, Discipline = 50f, Moral = 100f,
                Playmaker = 50f, Work_Ethic = 50f, Life_Style = 50f, Arm = 50f, Hand = 50f, Foot = 50f, Kick = 50f, Loyalty = 50,
                Affinity = 50, RefuseToPlay = false
            }, 0, TypeLeague.PRO);

            Assert.Null(Xunit.Record.Exception(() => player.MotivationBonus += 30));
        }
    }
}
