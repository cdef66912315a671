/*
 * Builds the defensive player logic used against a field goal: it adds a Rush Kicker state to the
 * defense state machine and routes the playbook rush actions into it. ExecuteCurrentAction sends
 * the RushKicker event for rush actions, which links _executeActions to _rushKicker. On entry the
 * state sets vision and movement defaults, and each update moves the player toward the ball. A
 * FieldGoalDone event links _ballInterception and _rushKicker and records when the kick happened.
 */
using SimulationServer.Simulation.Events;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation;
using FootUSEvent = SimulationServer.Simulation.Events;
namespace SimulationServer.Simulation
{
    public class PlayerLogicFieldGoalBlock : PlayerLogicDefense
    {
        private State _rushKicker;

        public PlayerLogicFieldGoalBlock(Match match)
            : base(match)
        {
            // State id 58, with enter and update handlers and no handler in the third slot.
            _rushKicker = new State(58, EnterRushKicker, null, UpdateRushKicker);

            DefineTransitions(Player.EventID.FieldGoalDone, OnFieldGoalDone, _ballInterception, _rushKicker);

            DefineTransitions(Player.EventID.RushKicker, null, _rushKicker, _executeActions);
        }

        protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
        {
            Enums.PlaybookAction action = data.CurrentAction.Action;
            // Both RUSH and RUSH_KICKER lead to the same state; any other action is left to the
            // base defense logic.
            if (action == Enums.PlaybookAction.RUSH || action == Enums.PlaybookAction.RUSH_KICKER)
            {
                data.Send(Player.EventID.RushKicker);
            }
            else
                base.ExecuteCurrentAction(data);
        }

        private void OnFieldGoalDone(object[] args, StateMachineData data)
        {
            // args[0] must be an EvArgPlayerOpponentPass; the explicit cast throws
            // InvalidCastException for any other type.
            OnFieldGoalDone(data as PlayerLogicDefenseFSMData, (FootUSEvent.EvArgPlayerOpponentPass)args[0]);
        }

        private void OnFieldGoalDone(PlayerLogicDefenseFSMData data, EvArgPlayerOpponentPass arg)
        {
            // Saves the state active when the event arrived, then stores the kick time from the
            // event argument.
            data.PreviousState = data.CurrentState;
            data.PassTime = arg.time;
        }
        private void EnterRushKicker(StateMachineData data)
        {
            SimulationServer.FootUSDebug.DebugLog.EnterState(this, data as PlayerLogicFSMData, "Rush Kicker");

            PlayerLogicDefenseFSMData drData = (data as PlayerLogicDefenseFSMData);
            // prepare vision
            drData.RequestFieldOfVision.NewRequest(_match.Teams[drData.Player.TeamIndex].Direction);
            drData.FovParameters.SetToDefault();

            // set movement
            drData.MoveType = Player.MoveType.Default;
            drData.RushStep = RushStep.MovingToGoal;

        }
        private void UpdateRushKicker(StateMachineData data)
        {
            PlayerLogicDefenseFSMData drData = (data as PlayerLogicDefenseFSMData);

            // Only MovingToGoal is handled; in any other RushStep an update does nothing.
            switch (drData.RushStep)
            {
                case RushStep.MovingToGoal:
                    {
                        // The target is read from the ball's current position on every update, so
                        // the player follows the ball as it moves.
                        UpdateMovementToPoint(drData, _match.BallData.Position);
                    }
                    break;
            }
        }
    }
}
