/*
 * Drives the kicking team's players during a kickoff through a state machine of kick, rush, cover
 * and safe-cover states. ExecuteCurrentAction turns each kickoff playbook action into an event.
 * The kick handlers work out the ball's speed vector, distance and flight time and store them in
 * the player's kickoff data. When the kicker's countdown runs out, UpdateKick releases the ball
 * and sends SnapDone with the flight time to both teams, and OnSnapDone saves that time so rushers
 * can predict where the ball lands. Cover players hold a corridor and switch to rushing once an
 * opposing carrier exists and the ball is close in depth.
 */
using System;
using Sanford.StateMachineToolkit;
using System.Windows.Media.Media3D;
using SimulationServer.Enums;
using SimulationServer.FootUSDebug;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Utils;

namespace SimulationServer.Simulation
{
  public class PlayerLogicKickOff : AbstractPlayerLogic
  {
    /// <summary>
    /// Sub-steps of the rush state: first run to the predicted landing point, then chase the
    /// opposing carrier once there is one.
    /// </summary>
    public enum RushStep
    {
      MovingToBallDest,
      MovingToTarget,
    }

    /// <summary>
    /// Sub-steps of the cover state: first get inside the assigned corridor, then run straight in
    /// the team's direction within it.
    /// </summary>
    public enum CoverStep
    {
      MovingToCorridor,
      FollowingCorridor,
    }

    private State _rushReturner;
    private State _kick;
    protected State _cover;
    protected State _coverSafe;

    /// <summary>
    /// Builds the four kickoff states, each with a numeric identifier and an enter and an update
    /// callback, then registers the events that lead to them. The kick, cover and keep-corridor
    /// events carry handlers that prepare the kick or corridor data before the state is entered.
    /// </summary>
    public PlayerLogicKickOff(Match match) : base(match)
    {
      // Defining the FSM layout.
      _kick = new State(55, EnterKick, null, UpdateKick);

      _rushReturner = new State(59, EnterRushReturner, null, UpdateRushReturner);

      _cover = new State(50, EnterCover, null, UpdateCover);

      _coverSafe = new State(51, EnterCoverSafe, null, UpdateCoverSafe);

      DefineTransitions(Player.EventID.OnsideKick, OnOnsideKick, _kick, _executeActions);
      DefineTransitions(Player.EventID.ShortKick, OnShortKick, _kick, _executeActions);
      DefineTransitions(Player.EventID.LongKick, OnLongKick, _kick, _executeActions);

      DefineTransitions(Player.EventID.Cover, OnCover, _cover, _executeActions);
      DefineTransitions(Player.EventID.KeepCorridor, OnKeepCorridor, _cover, _executeActions);

      DefineTransitions(Player.EventID.RushReturner, null, _rushReturner, _executeActions, _cover);
      DefineTransitions(Player.EventID.CoverSafe, null, _coverSafe, _executeActions, _kick);

      // Tackle and Fumble are registered with the kickoff states in the list, not only the shared
      // base states.
      DefineTransitions(Player.EventID.Tackle, null, _tackle, _rushReturner, _coverSafe, _cover, _goToEndZone, _pursuit);

      DefineTransitions(Player.EventID.Fumble, null, _fumble, _rushReturner, _coverSafe, _cover);
    }

    #region public methods
    /// <summary>
    /// Every player gets kickoff-specific data; the handlers below cast to this type and rely on
    /// this override having supplied it.
    /// </summary>
    public override PlayerLogicFSMData GetData(Player player)
    {
      return new PlayerLogicKickOffFSMData(player);
    }
    #endregion

    /// <summary>
    /// Maps the kickoff playbook actions to their events; any other action falls back to the base
    /// logic.
    /// </summary>
    protected override void ExecuteCurrentAction(PlayerLogicFSMData data)
    {
      switch (data.CurrentAction.Action)
      {
        case PlaybookAction.ONSIDE_KICK:
          data.Send(Player.EventID.OnsideKick);
          break;
        case PlaybookAction.SHORT_KICK:
          data.Send(Player.EventID.ShortKick);
          break;
        case PlaybookAction.LONG_KICK:
          data.Send(Player.EventID.LongKick);
          break;
        case PlaybookAction.RUSH:
          data.Send(Player.EventID.RushReturner);
          break;
        case PlaybookAction.KEEP_CORRIDOR:
          data.Send(Player.EventID.KeepCorridor);
          break;
        case PlaybookAction.COVER:
          data.Send(Player.EventID.Cover);
          break;
        case PlaybookAction.COVER_SAFE:
          data.Send(Player.EventID.CoverSafe);
          break;
        default:
          base.ExecuteCurrentAction(data);
          break;
      }
    }

    #region transitions handler
    private void OnCover(object[] args, StateMachineData data)
    {
      OnCover((PlayerLogicKickOffFSMData)data);
    }

    private void OnKeepCorridor(object[] args, StateMachineData data)
    {
      OnKeepCorridor((PlayerLogicKickOffFSMData)data);
    }


    private void OnOnsideKick(object[] args, StateMachineData data)
    {
      OnOnsideKick((PlayerLogicKickOffFSMData)data);
    }
    private void OnShortKick(object[] args, StateMachineData data)
    {
      OnShortKick((PlayerLogicKickOffFSMData)data);
    }
    private void OnLongKick(object[] args, StateMachineData data)
    {
      OnLongKick((PlayerLogicKickOffFSMData)data);
    }

    /// <summary>
    /// Receives the SnapDone broadcast from UpdateKick, so args[0] must be the pass argument that
    /// carries the flight time.
    /// </summary>
    protected override void OnSnapDone(object[] args, StateMachineData data)
    {
      OnKickOffDone((PlayerLogicKickOffFSMData)data, (EvArgPlayerOpponentPass)args[0]);
    }
    #endregion
    /// <summary>
    /// Moves the player to the post-snap action step and records the ball's flight time, which
    /// EnterRushReturner later uses to predict the landing point.
    /// </summary>
    private void OnKickOffDone(PlayerLogicKickOffFSMData data, EvArgPlayerOpponentPass arg)
    {
      data.ActionsStep = Playbook_Actions_Step.POST_SNAP;
      data.PassTime = arg.time;
    }

    /// <summary>
    /// Aims a kick of a fixed 10 yards, converted to meters, forward and toward the chosen
    /// sideline. The kicker's distance and precision formulas, converted from yards, limit how long
    /// the kick is and how far inside the touchline the target sits.
    /// </summary>
    private void OnOnsideKick(PlayerLogicKickOffFSMData data)
    {
      float _passDistance = _match.Formula.GetKickOffDistanceValue(data.Player).Value.YardToMeter();
      float _precision = _match.Formula.GetKickOffPrecisionValue(data.Player).Value.YardToMeter(); ;
      float yDest = Tools.YardToMeter(10);
      float xDest = 0;
      // Forward is +Y or −Y depending on the team's direction; for example, a kicker at Y = 0 on a
      // team facing +Y aims at Y = +10 yards expressed in meters.
      float yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yDest : data.Player.BodyData.Position.Y - yDest);

      switch (data.CurrentAction.Argument1.SpecialTeamDirection)
      {
        case Parameter_SpecialTeam_Direction.Left:

          // Left and right are mirrored by team direction so they stay relative to the kicker's
          // facing; for a +Y team, Left gives x = FieldWidth/2 − precision. Any other direction
          // leaves x at 0.
          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? Field.FieldWidth / 2 - _precision : -Field.FieldWidth / 2 + _precision;
          break;
        case Parameter_SpecialTeam_Direction.Right:
          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? -Field.FieldWidth / 2 + _precision : +Field.FieldWidth / 2 - _precision;
          break;
      }

      Point3D posTarget = new Point3D(xDest, yMax, 0);

      // If the target is farther than the kick distance allows, a shorter forward offset is
      // computed from the kick distance and the sideways x by Pythagoras.
      if (posTarget.DistanceIsGreaterThan(data.Player.BodyData.Position, _passDistance))
      {
        float yOffset = (float)Math.Sqrt(_passDistance*_passDistance - xDest*xDest);
        yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yOffset : data.Player.BodyData.Position.Y - yOffset);
      }

      // Ajouter du bruit sur la précision
      posTarget = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? Physic.DistortPoint(posTarget, 0, 10, _match.Rand, 0, 12) : Physic.DistortPoint(posTarget, 0, 10, _match.Rand, 12, 24);


      // The kick is solved from the straight-line distance to the noisy target: flight time at the
      // fixed kickoff angle, then launch speed from that distance and time, then a 3D speed vector
      // along the ground direction. UpdateKick sends these three stored values.
      Vector3D ballDirection = posTarget - data.Player.BodyData.Position;
      yDest = (float)ballDirection.Length;
      float passTime = Physic.GetKickTime(yDest, Physic.KickOffAngle);
      float passSpeed = Physic.GetKickSpeed(yDest, passTime);
      data.PassTime = passTime;
      data.PassDistance = yDest;
      data.PassSpeedVector = Physic.GetPassSpeedVector(ballDirection, Physic.KickOffAngle, passSpeed);

      Console.WriteLine("speed "+ passSpeed + " time "+ passTime + " distance " + yDest);
    }

    private void OnShortKick(PlayerLogicKickOffFSMData data)
    {
      float _passDistance = _match.Formula.GetKickOffDistanceValue(data.Player).Value.YardToMeter();
      float _precision = _match.Formula.GetKickOffPrecisionValue(data.Player).Value.YardToMeter(); ;
      // Short kicks pick a random forward depth between 10 and 30 yards. The rest matches the
      // onside kick, except that the noise is applied without the direction-dependent extra
      // arguments.
      float yDest = Tools.YardToMeter(_match.Rand.RandClamped(10, 30));
      float xDest = 0;
      float yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yDest : data.Player.BodyData.Position.Y - yDest);

      switch (data.CurrentAction.Argument1.SpecialTeamDirection)
      {
        case Parameter_SpecialTeam_Direction.Left:

          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? Field.FieldWidth / 2 - _precision : -Field.FieldWidth / 2 + _precision;
          break;
        case Parameter_SpecialTeam_Direction.Right:
          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? -Field.FieldWidth / 2 + _precision : +Field.FieldWidth / 2 - _precision;
          break;
      }

      Point3D posTarget = new Point3D(xDest, yMax, 0);

      if (posTarget.DistanceIsGreaterThan(data.Player.BodyData.Position, _passDistance))
      {
        float yOffset = (float)Math.Sqrt(_passDistance * _passDistance - xDest * xDest);
        yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yOffset : data.Player.BodyData.Position.Y - yOffset);
      }

      // Ajouter du bruit sur la précision
      posTarget = Physic.DistortPoint(posTarget, 0, 10, _match.Rand);


      Vector3D ballDirection = posTarget - data.Player.BodyData.Position;
      yDest = (float)ballDirection.Length;
      float passTime = Physic.GetKickTime(yDest, Physic.KickOffAngle);
      float passSpeed = Physic.GetKickSpeed(yDest, passTime);
      data.PassTime = passTime;
      data.PassDistance = yDest;
      data.PassSpeedVector = Physic.GetPassSpeedVector(ballDirection, Physic.KickOffAngle, passSpeed);

      Console.WriteLine("speed " + passSpeed + " time " + passTime + " distance " + yDest);
    }

    private void OnLongKick(PlayerLogicKickOffFSMData data)
    {
      float _passDistance = _match.Formula.GetKickOffDistanceValue(data.Player).Value.YardToMeter();
      float _precision = _match.Formula.GetKickOffPrecisionValue(data.Player).Value.YardToMeter(); ;
      // Long kicks aim at the full kick distance from the formula, which is already in meters.
      float yDest = _passDistance;
      float xDest = 0;
      float yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yDest : data.Player.BodyData.Position.Y - yDest);

      switch (data.CurrentAction.Argument1.SpecialTeamDirection)
      {
        case Parameter_SpecialTeam_Direction.Left:

          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? Field.FieldWidth / 2 - _precision : -Field.FieldWidth / 2 + _precision;
          break;
        case Parameter_SpecialTeam_Direction.Right:
          xDest = _match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? -Field.FieldWidth / 2 + _precision : +Field.FieldWidth / 2 - _precision;
          break;
      }

      Point3D posTarget = new Point3D(xDest, yMax, 0);

      if (posTarget.DistanceIsGreaterThan(data.Player.BodyData.Position, _passDistance))
      {
        float yOffset = (float)Math.Sqrt(_passDistance * _passDistance - xDest * xDest);
        yMax = (float)(_match.Teams[data.Player.TeamIndex].Direction.Y > 0 ? data.Player.BodyData.Position.Y + yOffset : data.Player.BodyData.Position.Y - yOffset);
      }

      // Ajouter du bruit sur la précision
      posTarget = Physic.DistortPoint(posTarget, 0, 10, _match.Rand);


      Vector3D ballDirection = posTarget - data.Player.BodyData.Position;
      yDest = (float)ballDirection.Length;
      float passTime = Physic.GetKickTime(yDest, Physic.KickOffAngle);
      float passSpeed = Physic.GetKickSpeed(yDest, passTime);
      data.PassTime = passTime;
      data.PassDistance = yDest;
      data.PassSpeedVector = Physic.GetPassSpeedVector(ballDirection, Physic.KickOffAngle, passSpeed);
    }

    #region Kick state
    private void EnterKick(StateMachineData data)
    {
      DebugLog.EnterState(this, data as PlayerLogicFSMData, "Kick");

    }

    /// <summary>
    /// Counts the player's Time down by one logic step per update; the kick fires on the first
    /// update where Time reaches zero or below.
    /// </summary>
    private void UpdateKick(StateMachineData data)
    {
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      newData.Time -= _match.GameTime.LogicGameStepInSecond;

      if (newData.Time <= 0)
      {
        // Moves the kicker to safe cover, launches the ball with the stored speed vector and
        // distance, then tells both teams the snap is done, passing the flight time.
        newData.Send(Player.EventID.CoverSafe);
        newData.Player.BodyData.Send(Player.EventID.Kick, new EvArgPlayerPass(newData.PassSpeedVector, newData.PassDistance));
        _match.TeamsData[newData.Player.TeamIndex].SendMessageToAll(Player.EventID.SnapDone, new EvArgPlayerOpponentPass(newData.PassTime));
        _match.TeamsData[newData.Player.OpponentIndex].SendMessageToAll(Player.EventID.SnapDone, new EvArgPlayerOpponentPass(newData.PassTime));
      }
    }
    #endregion

    #region RushReturner state
    /// <summary>
    /// Starts a rush toward the ball's predicted position after PassTime, computed from the ball's
    /// initial velocity and position; this relies on OnSnapDone having set PassTime.
    /// </summary>
    private void EnterRushReturner(StateMachineData data)
    {
      DebugLog.EnterState(this, data as PlayerLogicFSMData, "Rush Returner");
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;
      newData.MoveType = Player.MoveType.Default;
      newData.CurrentRushStep = RushStep.MovingToBallDest;
      newData.PositionTarget = Physic.GetPassBallPosition(_match.BallData.VInit, _match.BallData.PInit, newData.PassTime);
      newData.RequestFieldOfVision.NewRequest(_match.Teams[newData.Player.TeamIndex].Direction);
      newData.FovParameters.SetToDefault();
    }

    /// <summary>
    /// While heading to the landing point, the player checks on each update for an opposing
    /// carrier. Once there is one, it becomes the tackle target and the field of vision follows it.
    /// </summary>
    private void UpdateRushReturner(StateMachineData data)
    {
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      switch (newData.CurrentRushStep)
      {
        case RushStep.MovingToBallDest:
          UpdateMovementToPoint(newData, newData.PositionTarget, Constant.BlitzTackleDistance);
          Player bc = _match.GetCarrier(newData.Player.OpponentIndex);
          if (bc != null)
          {
            newData.TackleTarget = bc;
            newData.CurrentRushStep = RushStep.MovingToTarget;
            newData.FovParameters.SetTarget(newData.TackleTarget);
          }
          break;
        case RushStep.MovingToTarget:
          // A false return is treated as the holder being within tackle distance, so a tackle is
          // requested.
          if (!UpdateMovementToBallHolder(newData, Constant.DistanceTackle))
          {
            AskTackle(newData, newData.TackleTarget);
          }
          break;
        default:
          break;
      }
    }
    #endregion
    #region Cover


    /// <summary>
    /// Keep-corridor reads an explicit corridor from the action argument, while cover below derives
    /// the corridor from the special-team direction.
    /// </summary>
    private void OnKeepCorridor(PlayerLogicKickOffFSMData data)
    {
      Parameter_Corridor corridor = data.CurrentAction.Argument1.Corridor;
      data.CurrentCorridor = _match.GetCorridor(corridor);
    }

    private void OnCover(PlayerLogicKickOffFSMData data)
    {
      Parameter_SpecialTeam_Direction posis = data.CurrentAction.Argument1.SpecialTeamDirection;
      data.CurrentCorridor = _match.GetCorridor(posis);
    }

    private void EnterCover(StateMachineData data)
    {
      DebugLog.EnterState(this, data as PlayerLogicFSMData, "Cover or Keep Corridor");
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      // A player outside the corridor's x range first runs to its center, Tools.MeterToYard(10)
      // ahead in the team's direction. A player already inside starts following it straight away.
      if (newData.Player.BodyData.Position.X < newData.CurrentCorridor.xMin || newData.Player.BodyData.Position.X > newData.CurrentCorridor.xMax)
      {
        newData.PositionTarget = new Point3D(newData.CurrentCorridor.GetCenter(), newData.Player.BodyData.Position.Y + Tools.MeterToYard(10) * _match.Teams[newData.Player.TeamIndex].Direction.Y, 0);
        newData.CurrentCoverStep = CoverStep.MovingToCorridor;
      }
      else
      {
        newData.CurrentCoverStep = CoverStep.FollowingCorridor;
      }
      newData.MoveType = Player.MoveType.Default;
      newData.FovParameters.SetToDefault();
      newData.RequestFieldOfVision.NewRequest(_match.Teams[newData.Player.TeamIndex].Direction);
    }

    private void UpdateCover(StateMachineData data)
    {
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      switch (newData.CurrentCoverStep)
      {
        case CoverStep.MovingToCorridor:
          // Arrival is taken as the movement call returning false, with a tolerance of
          // Tools.MeterToYard(1).
          if (!UpdateMovementToPoint(newData, newData.PositionTarget, Tools.MeterToYard(1)))
          {
            newData.CurrentCoverStep = CoverStep.FollowingCorridor;
          }
          break;
        case CoverStep.FollowingCorridor:
          UpdateMovementToDirection(newData, _match.Teams[newData.Player.TeamIndex].Direction);
          break;
        default:
          break;
      }

      // Si le porteur de balle est trouvé et qu'il est proche alors j'attaque
      if (_match.GetCarrier(newData.Player.OpponentIndex) != null && Math.Abs(_match.BallData.Position.Y - newData.Player.BodyData.Position.Y) <= Tools.MeterToYard(10))
      {
        // Switches to rushing only when the opposing team has a carrier and the ball's depth is
        // within Tools.MeterToYard(10) of the player's, whatever the sideways gap.
        newData.Send(Player.EventID.RushReturner);
      }
    }

    #endregion

    #region CoverSafe
    /// <summary>
    /// Safe cover uses the eighty-percent move type, unlike the default used by the rush and cover
    /// states.
    /// </summary>
    private void EnterCoverSafe(StateMachineData data)
    {
      DebugLog.EnterState(this, data as PlayerLogicFSMData, "Cover Safe");

      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      newData.MoveType = Player.MoveType.EightyPercent;
      newData.RequestFieldOfVision.NewRequest(_match.Teams[newData.Player.TeamIndex].Direction);
      newData.FovParameters.SetToDefault();
    }

    /// <summary>
    /// Heads for the ball's current position on every update. Once within the blitz tackle
    /// distance, it requests a tackle only if an opposing carrier exists.
    /// </summary>
    private void UpdateCoverSafe(StateMachineData data)
    {
      PlayerLogicKickOffFSMData newData = data as PlayerLogicKickOffFSMData;

      if (!UpdateMovementToPoint(newData, _match.BallData.Position, Constant.BlitzTackleDistance))
      {
        Player carrier = _match.GetCarrier(newData.Player.OpponentIndex);
        if (carrier != null )
        {
          AskTackle(newData, carrier);
        }
      }
    }

    #endregion
  }

}
