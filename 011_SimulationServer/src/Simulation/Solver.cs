/*
 * Runs two kinds of pending work that players queue during a logic step: forecasts and contests.
 * AskForecast queues a forecast. Each step, UpdateForecasts records the match state the first time
 * it sees a forecast and counts its timer down. It samples receiver positions until the forecast
 * finishes, then rolls both teams and the ball back to the recorded state and copies the samples
 * into the player's LogicData. AskResolution queues block and tackle requests, which Resolve
 * sorts, settles with the match Formula and turns into body events. Init must run before any other
 * member, because the constructor only stores the match.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;

using System.Windows;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;
using SimulationServer.Simulation.Formula;
using SimulationServer.Structs;
using Server.Sql;

using SimulationServer.Enums;

namespace SimulationServer.Simulation
{
  public class Solver
  {
    #region Structs
    /// <summary>
    /// Per-player forecast state. time is the countdown still to run, in seconds. timeTotal is the
    /// time elapsed since the countdown was last armed. nbForecast is how many rounds are left.
    /// recordID names the recorded match state. record stays true until that state has been
    /// captured.
    /// </summary>
    private class PlayerForecast
    {
      public Forecast forecast;
      public Player player;
      public float time;
      public float timeTotal;
      public int nbForecast;
      public int recordID;
      public bool record;
      /// <summary>
      /// Samples are grouped by the receiver's Job, with one list per job, appended once per step;
      /// 5 is only the initial capacity.
      /// </summary>
      public Dictionary<PlayerJob, List<ReceiverPositionInfo>> receiverInfos;

      public PlayerForecast(Player player, Forecast forecast, float time, int nbForecast)
      {
        this.forecast = forecast;
        this.player = player;
        this.time = time;
        this.timeTotal = 0;
        this.nbForecast = nbForecast;
        this.recordID = 0;
        this.record = true;
        this.receiverInfos = new Dictionary<PlayerJob, List<ReceiverPositionInfo>>(5);
      }
    }

    /// <summary>
    /// Adds a typed target; UpdateForecasts casts Pitch, HandOff and Pass forecasts to the Player
    /// form of this class.
    /// </summary>
    private class PlayerForecastTemplate<T> : PlayerForecast
    {
      public T target;

      public PlayerForecastTemplate(Player player, T target, Forecast forecast, float time, int nbForecast)
        : base(player, forecast, time, nbForecast)
      {
        this.target = target;
      }
    }

    /// <summary>
    /// Adds an extra typed parameter beside the target; UpdateForecasts never reads param.
    /// </summary>
    private class PlayerForecastTemplate<T, U> : PlayerForecast
    {
      public T target;
      public U param;

      public PlayerForecastTemplate(Player player, T target, U param, Forecast forecast, float time, int nbForecast)
        : base(player, forecast, time, nbForecast)
      {
        this.target = target;
        this.param = param;
      }
    }

    /// <summary>
    /// One per-step sample of a receiver, copied into the forecasting player's LogicData when the
    /// forecast finishes.
    /// </summary>
    public struct ReceiverPositionInfo
    {
      public Point3D position;
      public float time;
      /// <summary>
      /// Opponents who could reach the receiver within OpponentNearReceiverTime are counted here,
      /// and those within OpponentNearCancelTime are counted in the next field; one opponent can
      /// count in both.
      /// </summary>
      public int nbOpponentNearReceiverPressure;
      public int nbOpponentNearReceiver;
      public Vector3D receiverDirection;
      public bool readyToReceive;

      public ReceiverPositionInfo(Point3D position, float time, int nbOpponentNearReceiverPressure, int nbOpponentNearReceiver, Vector3D receiverDirection, bool readyToReceive)
      {
        this.position = position;
        this.time = time;
        this.nbOpponentNearReceiverPressure = nbOpponentNearReceiverPressure;
        this.nbOpponentNearReceiver = nbOpponentNearReceiver;
        this.receiverDirection = receiverDirection;
        this.readyToReceive = readyToReceive;
      }
    }

    /// <summary>
    /// A queued contest between a player and an optional target, ordered by the integer value of
    /// its Resolution so Resolve settles lower values first.
    /// </summary>
    public struct PlayerRequest : IComparable<PlayerRequest>
    {
      public Player player;
      public Player target;
      public Resolution action;

      public int CompareTo(PlayerRequest playerRequest)
      {
        // The enum difference is reduced to its sign, so CompareTo only ever returns -1, 0 or 1;
        // equal actions compare as 0, and List.Sort being unstable, their relative order is not
        // kept.
        double d = (int)action - (int)playerRequest.action;

        return (d > 0 ? 1 : (d < 0 ? -1 : 0));
      }

      public PlayerRequest(Player player, Resolution action)
      {
        this.player = player;
        // Block, RunBlock and Tackle all read target in Resolve, so those actions need the
        // overload that sets it.
        this.target = null;
        this.action = action;
      }

      public PlayerRequest(Player player, Player target, Resolution action)
      {
        this.player = player;
        this.target = target;
        this.action = action;
      }
    }
    #endregion

    Match _match;
    ContextRestorer _contextRestorer;
    ContextRecorder _contextRecorder;
    /// <summary>
    /// Pending forecasts, filled by AskForecast and drained by UpdateForecasts once each finishes.
    /// </summary>
    List<PlayerForecast> PlayerForecasts { get; set; }
    /// <summary>
    /// Pending contests for the current step; Resolve empties this list after processing it.
    /// </summary>
    public List<PlayerRequest> PlayerRequests { get; set; }
    public Queue<Record> ContextStack { get; private set; }

    #region Functions
    // Constructor
    public Solver(Match match)
    {
      // Only the match is stored; the lists, recorder and restorer stay null until Init runs.
      _match = match;
    }

    /// <summary>
    /// Builds the request and forecast lists and binds the recorder and restorer to the match;
    /// calling it again drops all pending work.
    /// </summary>
    public void Init()
    {
      PlayerRequests = new List<PlayerRequest>();
      PlayerForecasts = new List<PlayerForecast>();
      ContextStack = new Queue<Record>();
      _contextRestorer = new ContextRestorer(_match);
      _contextRecorder = new ContextRecorder(_match);
    }

    public void Release()
    {
    }

    /// <summary>
    /// Drops pending forecasts and requests without restoring any recorded match state.
    /// </summary>
    public void Clear()
    {
      ContextStack.Clear();
      PlayerRequests.Clear();
      PlayerForecasts.Clear();
    }

    public void AddEvent(string text)
    {
      // Events are tagged with the source name "Solver".
      _match.AddEvent("Solver", text);
    }

    public void AddStatisticEvent(string text)
    {
      _match.AddStatisticEvent("Solver", text);
    }

    #region Forecast
    /// <summary>
    /// For Pitch, HandOff and Pass forecasts T must be Player, because UpdateForecasts casts with
    /// "as" and a different T yields null there.
    /// </summary>
    public void AskForecast<T>(Player player, T target, Forecast forecast, float time, int nbForecast)
    {
      PlayerForecasts.Add(new PlayerForecastTemplate<T>(player, target, forecast, time, nbForecast));
    }

    public void AskForecast<T, U>(Player player, T target, U param, Forecast forecast, float time, int nbForecast)
    {
      PlayerForecasts.Add(new PlayerForecastTemplate<T, U>(player, target, param, forecast, time, nbForecast));
    }

    /// <summary>
    /// Reserves an id first, then lets the recorder visit team 0, team 1 and the ball, so the whole
    /// match state is stored under that id.
    /// </summary>
    public int RecordContext()
    {
      int id = _contextRecorder.Request();

      _match.Teams[0].Accept(_contextRecorder);
      _match.Teams[1].Accept(_contextRecorder);
      _match.BallData.Accept(_contextRecorder);
      return id;
    }

    /// <summary>
    /// Runs once per logic step. Each forecast records the match state on its first pass and
    /// advances by one step. Pitch, HandOff and Pass forecasts sample receivers, and every forecast
    /// is then checked for completion. On completion the match is restored and the samples are
    /// handed to the player, and the forecast is either re-armed or removed.
    /// </summary>
    public void UpdateForecasts()
    {
      // Finished forecasts are collected and removed after the loop, since removing from
      // PlayerForecasts inside the foreach would break the enumeration.
      List<PlayerForecast> playerToRemove = new List<PlayerForecast>();

      foreach (PlayerForecast playerForecast in PlayerForecasts)
      {
        // The state is captured only once per forecast; re-armed rounds keep restoring to that
        // same recordID.
        if (playerForecast.record == true)
        {
          playerForecast.recordID = RecordContext();
          playerForecast.record = false;
        }

        // With a step of 0.25 s and time 1.0, time goes 0.75, 0.5, 0.25, 0 over four calls, while
        // timeTotal reaches 1.0.
        playerForecast.time -= _match.GameTime.LogicGameStepInSecond;
        playerForecast.timeTotal += _match.GameTime.LogicGameStepInSecond;

        // fc stays Undefined unless the forecast completes this step, and only a completed
        // forecast is reported back to the player.
        Forecast fc = Forecast.Undefined;
        // forecastPosition is never changed below, so a failed forecast reports the default origin
        // point.
        Point3D forecastPosition = new Point3D();
        bool success = false;

        switch (playerForecast.forecast)
        {
          // Pitch and HandOff sample only the target's own position and direction, with zero
          // opponent counts and readiness set to true.
          case Forecast.Pitch:
          case Forecast.HandOff:
            PlayerForecastTemplate<Player> receiverPitchF = playerForecast as PlayerForecastTemplate<Player>;

            if (receiverPitchF.receiverInfos.ContainsKey(receiverPitchF.target.Job) == false)
            {
              receiverPitchF.receiverInfos.Add(receiverPitchF.target.Job, new List<ReceiverPositionInfo>());
            }
            receiverPitchF.receiverInfos[receiverPitchF.target.Job].Add(new ReceiverPositionInfo(receiverPitchF.target.BodyData.Position, _match.GameTime.ElapsedGameTimeInSecond, 0, 0, receiverPitchF.target.BodyData.Direction, true));

            // Completion here is a success, so the forecast ends on its first completion whatever
            // nbForecast holds.
            if (playerForecast.time <= 0)
            {
              fc = playerForecast.forecast;
              success = true;
            }
            break;
          case Forecast.Pass:
            PlayerForecastTemplate<Player> receiverF = playerForecast as PlayerForecastTemplate<Player>;
            // A pass samples every teammate except the passer and players whose job type is DE, T
            // or FB.
            foreach (var player in _match.Teams[receiverF.player.TeamIndex].PlayerBodyDatas)
            {
              if (player.Player.Job.type != Player_Type.DE && player.Player.Job.type != Player_Type.T && player.Player.Job.type != Player_Type.FB
                && player.Player != receiverF.player)
              {
                int nbOpponentNearReceiverPressure = 0;
                int nbOpponentNearReceiver = 0;
                foreach (var opponentplayer in _match.Teams[receiverF.player.OpponentIndex].PlayerBodyDatas)
                {
                  // opponentTime is the time the opponent would need to cover the straight-line
                  // distance at the speed from his characteristic. For example, 6 units at speed 3
                  // gives 2 s, which is compared against both thresholds.
                  Vector3D distanceToPlayer = opponentplayer.Position - player.Position;
                  float distance = (float)distanceToPlayer.Length;
                  float opponentTime = distance / Physic.GetSpeedFromCharac(opponentplayer.Player.Speed);

                  if (opponentTime <= Constant.OpponentNearReceiverTime)
                  {
                    nbOpponentNearReceiverPressure++;
                  }
                  if (opponentTime <= Constant.OpponentNearCancelTime)
                  {
                    nbOpponentNearReceiver++;
                  }
                }

                if (receiverF.receiverInfos.ContainsKey(player.Player.Job) == false)
                {
                  receiverF.receiverInfos.Add(player.Player.Job, new List<ReceiverPositionInfo>());
                }
                // A receiver is ready only while on a short, medium or long passing route. The
                // route must also be finished (no current route action and none queued), or its
                // current route action must be MIRROR, CONTINUE or STOP_AND_WAIT.
                bool ready = false;
                if (player.Player.LogicData.CurrentAction != null)
                {
                  if (player.Player.LogicData.CurrentAction.Action == PlaybookAction.PASSING_ROUTE_SHORT
                    || player.Player.LogicData.CurrentAction.Action == PlaybookAction.PASSING_ROUTE_MEDIUM
                    || player.Player.LogicData.CurrentAction.Action == PlaybookAction.PASSING_ROUTE_LONG)
                  {
                    // When there is no current route action but actions are still queued, the
                    // receiver is between actions and stays not ready.
                    if (player.Player.LogicData.CurrentRouteAction == null && player.Player.LogicData.RouteActions.Count == 0)
                    {
                      ready = true;
                    }
                    else if (player.Player.LogicData.CurrentRouteAction != null)
                    {
                      if (player.Player.LogicData.CurrentRouteAction.Action == Route_Actions_Type.MIRROR
                        || player.Player.LogicData.CurrentRouteAction.Action == Route_Actions_Type.CONTINUE
                        || player.Player.LogicData.CurrentRouteAction.Action == Route_Actions_Type.STOP_AND_WAIT)
                      {
                        ready = true;
                      }
                    }
                  }
                }

                receiverF.receiverInfos[player.Player.Job].Add(new ReceiverPositionInfo(player.Position, _match.GameTime.ElapsedGameTimeInSecond, nbOpponentNearReceiverPressure, nbOpponentNearReceiver, player.Direction, ready));
              }
            }

            if (playerForecast.time <= 0)
            {
              fc = playerForecast.forecast;
              success = true;
              playerForecast.time = 0;
            }
            break;
          case Forecast.DebugPass:
            // && binds tighter than ||. This forecast completes when the ball is held by someone
            // other than the forecasting player, or whenever the ball's state is not Moving.
            // success stays false here.
            if (_match.BallData.Player != null && _match.BallData.Player != playerForecast.player ||
              _match.BallData.CurrentStateID != (int)BallFSM.StateID.Moving)
            {
              fc = playerForecast.forecast;
            }
            break;
        }

        if (fc != Forecast.Undefined)
        {
          // A success always ends the forecast. A DebugPass forecast, which never succeeds, ends
          // when the decremented count reaches 0: with nbForecast 3 it re-arms twice and ends on
          // the third completion. A starting count of 0 goes to -1 and never ends this way.
          bool end = (--playerForecast.nbForecast == 0 ? true : success);

          if (end == true)
          {
            playerToRemove.Add(playerForecast);
          }
          else
          {
            // The countdown is re-armed to its starting length. For example, a 1.0 s forecast that
            // completes after 0.5 s has time 0.5 and timeTotal 0.5, so it restarts at 1.0.
            playerForecast.time += playerForecast.timeTotal;
            playerForecast.timeTotal = 0.0f;
          }

          // Both teams and the ball are rolled back to the state recorded under recordID. The
          // results below are written after this rollback, so the restore does not replace them.
          _contextRestorer.Request(playerForecast.recordID, end);
          _match.Teams[0].Accept(_contextRestorer);
          _match.Teams[1].Accept(_contextRestorer);
          _match.BallData.Accept(_contextRestorer);

          // ForecastPosition is written only on failure, and here it is always the default point.
          if (success == false)
          {
            playerForecast.player.LogicData.ForecastPosition = forecastPosition;
          }

          playerForecast.player.LogicData.ForecastSuccessed = success;
          // The player's receiver lists are rebuilt as fresh copies, so later samples added to
          // this forecast's own lists do not change what the player already received.
          playerForecast.player.LogicData.ForecastReceiversInfos.Clear();
          foreach (var jobPlayer in playerForecast.receiverInfos.Keys)
          {
            playerForecast.player.LogicData.ForecastReceiversInfos.Add(jobPlayer, new List<ReceiverPositionInfo>());
            foreach (var posInfo in playerForecast.receiverInfos[jobPlayer])
            {
              playerForecast.player.LogicData.ForecastReceiversInfos[jobPlayer].Add(posInfo);
            }
          }
          if (end == true)
          {
            // Once the forecast ends, the player's logic moves on to LocalProcess.
            playerForecast.player.LogicData.CurrentStep = AbstractPlayerLogic.StateStep.LocalProcess;
          }
        }
      }

      foreach (PlayerForecast toRemove in playerToRemove)
      {
        PlayerForecasts.Remove(toRemove);
      }
    }
    #endregion

    #region Resolve
    /// <summary>
    /// The request is only queued; the contest itself is settled in the next call to Resolve.
    /// </summary>
    public void AskResolution(Player player, Player target, Resolution action)
    {
      PlayerRequests.Add(new PlayerRequest(player, target, action));
    }

    public void AskResolution(Player player, Resolution action)
    {
      PlayerRequests.Add(new PlayerRequest(player, action));
    }

    /// <summary>
    /// Settles every queued contest in action order, sends the resulting body events and log
    /// entries, then empties the queue so each request is settled once.
    /// </summary>
    public void Resolve()
    {
      // The sort orders requests by action value. The Tackle case also scans this same list for
      // the target's TackleDodge, TackleRaffut or TackleBreak request, so those must be queued in
      // the same batch.
      PlayerRequests.Sort();
      foreach (PlayerRequest playerRequest in PlayerRequests)
      {
        switch (playerRequest.action)
        {
          case Resolution.Block:
            // Geometry is flattened to the XY plane. Vector.AngleBetween gives a signed angle in
            // degrees between the direction from target to blocker and the target's LookAt. An
            // attacker straight ahead of where the target looks gives 0, and one directly behind
            // gives 180.
            Vector playerBlockPosition = new Vector(playerRequest.player.BodyData.Position.X, playerRequest.player.BodyData.Position.Y);
            Vector targetBlockPosition = new Vector(playerRequest.target.BodyData.Position.X, playerRequest.target.BodyData.Position.Y);
            Vector targetBlockLookAt = new Vector(playerRequest.target.BodyData.LookAt.X, playerRequest.target.BodyData.LookAt.Y);

            Vector blockDirection = playerBlockPosition - targetBlockPosition;
            float blockAngle = (float)Vector.AngleBetween(blockDirection, targetBlockLookAt);

            bool attackingBlock = true;
            // The target's NbBlock is fed into the defensive block value.
            int nbUserBlockAttack = playerRequest.target.BodyData.NbBlock;
            // Each side's score difference is taken from its own team's view: with scores 14 and
            // 7, the blocker's team sees +7 and the other side sees -7.
            float attackBlockValue = _match.Formula.GetAttackBlockValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex], attackingBlock).Value;
            float defenseBlockValue = _match.Formula.GetDefenseBlockValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex], nbUserBlockAttack).Value;

            // A positive difference means the blocker wins; a tie counts as a loss for the
            // blocker.
            float blockDiceResult = attackBlockValue - defenseBlockValue;

            if (blockDiceResult > 0)
            {
              // Both speeds come from the same formula, with the dice result negated for the
              // defender, so each side sees the contest from its own side.
              float attackerSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.player, playerRequest.player.BodyData.Speed, Math.Abs(blockAngle), blockDiceResult).Value;
              float defenderSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.target, playerRequest.target.BodyData.Speed, Math.Abs(blockAngle), -blockDiceResult).Value;

              // On a win, both players get BlockOffStepTime. The defender's event carries the
              // attacker's speed, and the attacker's event carries 0.
              playerRequest.player.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockOffStepTime, attackerSpeed, 0, playerRequest.target.BodyData.LookAt));
              playerRequest.target.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockOffStepTime, defenderSpeed, attackerSpeed, playerRequest.player.BodyData.LookAt));
              // Replay entries are written only in the Normal formation, and only when the
              // blocker's logic marks this as an attack block.
              if (_match.CurrentGameFormationType == Match.GameFormationType.Normal && playerRequest.player.LogicData.IsAttackBlock)
              {
                _match.ReplayLogger.AddBlockPassSuccess(playerRequest.player, playerRequest.target);
              }
            }
            else
            {
              float attackerSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.player, playerRequest.player.BodyData.Speed, Math.Abs(blockAngle), blockDiceResult).Value;
              float defenderSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.target, playerRequest.target.BodyData.Speed, Math.Abs(blockAngle), -blockDiceResult).Value;

              // On a loss the step times differ per side. The attacker's event now carries the
              // defender's speed, and the defender's event carries 0.
              playerRequest.player.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockOffFailedStepTime, attackerSpeed, defenderSpeed, playerRequest.target.BodyData.LookAt));
              playerRequest.target.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockDefFailedStepTime, defenderSpeed, 0, playerRequest.player.BodyData.LookAt));
              if (_match.CurrentGameFormationType == Match.GameFormationType.Normal && playerRequest.player.LogicData.IsAttackBlock)
              {
                _match.ReplayLogger.AddBlockPassFailure(playerRequest.player, playerRequest.target);
              }
            }

            AddStatisticEvent("Modif " + playerRequest.player.Job + " (" + _match.Formula.GetModificatorCharac(playerRequest.player).Value + ") " +
                                          playerRequest.target.Job + " (" + _match.Formula.GetModificatorCharac(playerRequest.target).Value + ")");
            AddStatisticEvent(playerRequest.player.Job + ":" + playerRequest.player.Id + " (" + attackBlockValue + ") is blocking "
            + playerRequest.target.Job + ":" + playerRequest.target.Id + " (" + defenseBlockValue + ")");
            break;
          // Same geometry as Block. Here the attack value also uses the blocker's current speed
          // and the match random source, and the defense value uses the absolute angle instead of
          // a block count.
          case Resolution.RunBlock:
            Vector playerRunBlockPosition = new Vector(playerRequest.player.BodyData.Position.X, playerRequest.player.BodyData.Position.Y);
            Vector targetRunBlockPosition = new Vector(playerRequest.target.BodyData.Position.X, playerRequest.target.BodyData.Position.Y);
            Vector targetRunBlockLookAt = new Vector(playerRequest.target.BodyData.LookAt.X, playerRequest.target.BodyData.LookAt.Y);

            Vector blockRunDirection = playerRunBlockPosition - targetRunBlockPosition;
            float blockRunAngle = (float)Vector.AngleBetween(blockRunDirection, targetRunBlockLookAt);

            float attackRunBlockValue = _match.Formula.GetAttackRunBlockValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex], playerRequest.player.BodyData.Speed, _match.Rand).Value;
            float defenseRunBlockValue = _match.Formula.GetDefenseRunBlockValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex], Math.Abs(blockRunAngle)).Value;

            float blockRunDiceResult = attackRunBlockValue - defenseRunBlockValue;

            if (blockRunDiceResult > 0)
            {
              float attackerSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.player, playerRequest.player.BodyData.Speed, Math.Abs(blockRunAngle), blockRunDiceResult).Value;
              float defenderSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.target, playerRequest.target.BodyData.Speed, Math.Abs(blockRunAngle), -blockRunDiceResult).Value;

              // A successful run block uses RunBlockOffStepTime for both sides.
              playerRequest.player.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.RunBlockOffStepTime, attackerSpeed, 0, playerRequest.target.BodyData.LookAt));
              playerRequest.target.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.RunBlockOffStepTime, defenderSpeed, attackerSpeed, playerRequest.player.BodyData.LookAt));
              if (_match.CurrentGameFormationType == Match.GameFormationType.Normal && playerRequest.player.LogicData.IsAttackBlock)
              {
                _match.ReplayLogger.AddBlockRunSuccess(playerRequest.player, playerRequest.target);
              }
            }
            else
            {
              float attackerSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.player, playerRequest.player.BodyData.Speed, Math.Abs(blockRunAngle), blockRunDiceResult).Value;
              float defenderSpeed = _match.Formula.GetBlockSpeedValue(playerRequest.target, playerRequest.target.BodyData.Speed, Math.Abs(blockRunAngle), -blockRunDiceResult).Value;

              // A failed run block uses the same failed step times as an ordinary block.
              playerRequest.player.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockOffFailedStepTime, attackerSpeed, defenderSpeed, playerRequest.target.BodyData.LookAt));
              playerRequest.target.BodyData.Send(Player.EventID.BlockEffect, new EvArgPlayerBlockEffect(Constant.BlockDefFailedStepTime, defenderSpeed, 0, playerRequest.player.BodyData.LookAt));
              if (_match.CurrentGameFormationType == Match.GameFormationType.Normal && playerRequest.player.LogicData.IsAttackBlock)
              {
                _match.ReplayLogger.AddBlockRunFailure(playerRequest.player, playerRequest.target);
              }
            }

            AddStatisticEvent(playerRequest.player.Job + " (" + attackRunBlockValue + ") is blocking "
            + playerRequest.target.Job + " (" + defenseRunBlockValue + ") angle = " + blockRunAngle);

            break;
          case Resolution.Tackle:
            // In a Tackle request, player is the tackler and target is the player being tackled;
            // nothing happens if the target is already in the Fall state.
            PlayerRequest? tacklePlayerRequest = null;
            if (playerRequest.target.BodyData.CurrentStateID != (int)PlayerBodyFSM.StateID.Fall) 
            {
              // Finds the target's own evasion request by its action lying in the TackleDodge to
              // TackleBreak range; if several match, the last one in the list is used.
              foreach (PlayerRequest playerRequestTackled in PlayerRequests)
              {
                if (playerRequestTackled.player == playerRequest.target && playerRequestTackled.action >= Resolution.TackleDodge && playerRequestTackled.action <= Resolution.TackleBreak)
                {
                  tacklePlayerRequest = playerRequestTackled;
                }
              }

              // With no evasion request from the target, only the tackler falls, in place along
              // his own direction, and no counters or logs change.
              if (tacklePlayerRequest == null)
              {
                EvArgPlayerFall args;

                args = new EvArgPlayerFall(0.0f, 0.0f, playerRequest.player.BodyData.Direction);
                playerRequest.player.BodyData.Send(Player.EventID.Fall, args);
              }
              else
              {
                switch (tacklePlayerRequest.Value.action)
                {
                  case Resolution.TackleDodge:
                    // Dice
                    float targetTackleDodgeValue = _match.Formula.GetAttackTackleDodgeValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex],
                      playerRequest.target.LogicData.NbTackleFailed).Value;
                    float playerTackleDodgeValue = _match.Formula.GetDefenseTackleDodgeValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex],
                      playerRequest.player.NbTackleFailed, playerRequest.player.NbTackleSuccess, playerRequest.player.LogicData.TackleBoostValue).Value;

                    // A tie goes to the evader. On a dodge, the evader is slowed by 100 times the
                    // cut value at the equivalent angle (a cut value of 0.3 gives 30), and the
                    // tackler falls.
                    if (targetTackleDodgeValue - playerTackleDodgeValue >= 0.0f)
                    {
                      playerRequest.target.LogicData.NbTackleFailed++;
                      // Equivalent angle cut slow down
                      float cutSlowdown = 100.0f * _match.Formula.GetCutValue(playerRequest.target, Constant.EquivalentAngleCutSlowDown).Value;

                      EvArgPlayerSlowDown slowDownArgs = new EvArgPlayerSlowDown(cutSlowdown);
                      EvArgPlayerFall fallArgs = new EvArgPlayerFall(0.0f, 0.0f, playerRequest.player.BodyData.Direction);

                      playerRequest.target.BodyData.Send(Player.EventID.ResistTackle, slowDownArgs);
                      playerRequest.player.BodyData.Send(Player.EventID.Fall, fallArgs);
                      if (playerRequest.target.BodyData.IsBallCarrier)
                      {
                        _match.ReplayLogger.AddTackleFailure(playerRequest.player, playerRequest.target, Resolution.TackleDodge);
                      }
                      _match.AddEvent("Solver", playerRequest.player.Job + " (" + playerTackleDodgeValue + ") tackle dodge failed on " +
                        playerRequest.target.Job + " (" + targetTackleDodgeValue + ") ");

                      // The tackler's own failure count only grows outside a future simulation,
                      // while the target's LogicData count always grows.
                      if (_match.IsFuturSimulationRunning == false)
                      {
                        playerRequest.player.NbTackleFailed++;
                      }
                      // continue skips the tackle-success handling below and moves on to the next
                      // request.
                      continue;
                    }
                    else
                    {
                      AddStatisticEvent(playerRequest.player.Job + " (" + playerTackleDodgeValue + ") tackle dodge " +
                        playerRequest.target.Job + " (" + targetTackleDodgeValue + ") ");
                    }
                    break;
                  case Resolution.TackleRaffut:
                    // Dice
                    float attackTackleRaffutValue = _match.Formula.GetAttackTackleRaffutValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex],
                      playerRequest.target.LogicData.NbTackleFailed).Value;
                    float defenceTackleRaffutValue = _match.Formula.GetDefenseTackleRaffutValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex],
                      playerRequest.player.NbTackleFailed, playerRequest.player.NbTackleSuccess, playerRequest.player.LogicData.TackleBoostValue).Value;

                    // Same shape as the dodge, but a successful raffut applies the fixed
                    // RaffutSlowDownPercent.
                    if (attackTackleRaffutValue - defenceTackleRaffutValue >= 0.0f)
                    {
                      playerRequest.target.LogicData.NbTackleFailed++;

                      EvArgPlayerSlowDown slowDownArgs = new EvArgPlayerSlowDown(Constant.RaffutSlowDownPercent);
                      EvArgPlayerFall fallArgs = new EvArgPlayerFall(0.0f, 0.0f, playerRequest.player.BodyData.Direction);

                      playerRequest.target.BodyData.Send(Player.EventID.ResistTackle, slowDownArgs);
                      playerRequest.player.BodyData.Send(Player.EventID.Fall, fallArgs);
                      if (playerRequest.target.BodyData.IsBallCarrier)
                      {
                        _match.ReplayLogger.AddTackleFailure(playerRequest.player, playerRequest.target, Resolution.TackleRaffut);
                      }
                      AddStatisticEvent(playerRequest.player.Job + " (" + defenceTackleRaffutValue + ") tackle raffut failed on " +
                        playerRequest.target.Job + " (" + attackTackleRaffutValue + ") ");

                      if (_match.IsFuturSimulationRunning == false)
                      {
                        playerRequest.player.NbTackleFailed++;
                      }
                      continue;
                    }
                    else
                    {
                      AddStatisticEvent(playerRequest.player.Job + " (" + defenceTackleRaffutValue + ") tackle raffut " +
                        playerRequest.target.Job + " (" + attackTackleRaffutValue + ") ");
                    }
                    break;
                  case Resolution.TackleBreak:
                    // Dice
                    float attackTackleBreakValue = _match.Formula.GetAttackTackleBreakValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex],  playerRequest.target.LogicData.NbTackleFailed).Value;
                    float defenceTackleBreakValue = _match.Formula.GetDefenseTackleBreakValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex],playerRequest.player.NbTackleFailed, playerRequest.player.NbTackleSuccess, playerRequest.player.LogicData.TackleBoostValue).Value;
                    
                    float attackTackleDodgeValue = _match.Formula.GetAttackTackleDodgeValue(playerRequest.target, _match.Scores[playerRequest.target.TeamIndex] - _match.Scores[playerRequest.target.OpponentIndex],playerRequest.target.LogicData.NbTackleFailed).Value;
                    float defenceTackleDodgeValue = _match.Formula.GetDefenseTackleDodgeValue(playerRequest.player, _match.Scores[playerRequest.player.TeamIndex] - _match.Scores[playerRequest.player.OpponentIndex],playerRequest.player.NbTackleFailed, playerRequest.player.NbTackleSuccess, playerRequest.player.LogicData.TackleBoostValue).Value;

                    // Both the break and the dodge contests are rolled, and -1 marks that no
                    // evasion succeeded. Break 2 with dodge 5 uses the cut slowdown, and break 2
                    // with dodge 1 uses BreakTackleSlowDownPercent. Break -1 with dodge 0 uses the
                    // cut slowdown, since 0 > -1.
                    float attackSlowDown = -1;
                    float attackBreakDiff = attackTackleBreakValue - defenceTackleBreakValue;
                    float attackDodgeDiff = attackTackleDodgeValue - defenceTackleDodgeValue;

                    if (attackBreakDiff >= 0)
                    {
                      attackSlowDown = Constant.BreakTackleSlowDownPercent;
                    }
                    if (attackDodgeDiff >= 0 && attackDodgeDiff > attackBreakDiff)
                    {
                      attackSlowDown = 100.0f * _match.Formula.GetCutValue(playerRequest.target, Constant.EquivalentAngleCutSlowDown).Value;
                    }

                    // If neither contest was won, attackSlowDown stays -1 and the tackle goes on
                    // to succeed.
                    if (attackSlowDown >= 0.0f)
                    {
                      playerRequest.target.LogicData.NbTackleFailed++;

                      EvArgPlayerSlowDown slowDownArgs = new EvArgPlayerSlowDown(attackSlowDown);
                      EvArgPlayerFall fallArgs = new EvArgPlayerFall(0.0f, 0.0f, playerRequest.player.BodyData.Direction);

                      playerRequest.target.BodyData.Send(Player.EventID.ResistTackle, slowDownArgs);
                      playerRequest.player.BodyData.Send(Player.EventID.Fall, fallArgs);
                      if (playerRequest.target.BodyData.IsBallCarrier)
                      {
                        _match.ReplayLogger.AddTackleFailure(playerRequest.player, playerRequest.target, Resolution.TackleBreak);
                      }
                      AddStatisticEvent(playerRequest.player.Job + " (" + defenceTackleBreakValue + "/" + defenceTackleDodgeValue + ") tackle break/dodge failed on " + 
                        playerRequest.target.Job + " (" + attackTackleBreakValue + "/" + attackTackleDodgeValue + ") ");

                      if (_match.IsFuturSimulationRunning == false)
                      {
                        playerRequest.player.NbTackleFailed++;
                      }
                      continue;
                    }
                    else
                    {
                      AddStatisticEvent(playerRequest.player.Job + " (" + defenceTackleBreakValue + "/" + defenceTackleDodgeValue + ") tackle break/dodge " +
                        playerRequest.target.Job + " (" + attackTackleBreakValue + "/" + attackTackleDodgeValue + ") ");
                    }
                    break;
                  default:
                    break;
                }

                // Tackle success is applied only outside a future simulation; during one, a
                // successful tackle sends no events and changes no counters.
                if (_match.IsFuturSimulationRunning == false)
                {
                  playerRequest.player.NbTackleSuccess++;
                  float tackleFigthDiceResult = _match.Formula.GetTackleDistanceValue(playerRequest.target, playerRequest.player, playerRequest.target.BodyData.Speed, playerRequest.player.BodyData.Speed).Value;
                  float tackleFumbleTargetDiceResult = _match.Formula.GetTackleFumbleAttackValue(playerRequest.target, playerRequest.target.NbFumble).Value;
                  float tacklerFumbleTargetDiceResult = _match.Formula.GetTackleFumbleDefenseValue(playerRequest.player, false).Value;

                  // A fumble needs both a ball carrier and a carrier fumble value below the
                  // tackler's.
                  bool isFumble = (tackleFumbleTargetDiceResult < tacklerFumbleTargetDiceResult) && playerRequest.target.BodyData.IsBallCarrier;
                  AddStatisticEvent("Fumble value " + playerRequest.player.Job + " (" + tacklerFumbleTargetDiceResult + ") vs "
                    + playerRequest.target.Job + " (" + tackleFumbleTargetDiceResult + ") ");

                  if (playerRequest.target.BodyData.IsBallCarrier)
                  {
                    // tacklePlayerRequest is non-null in this branch, so reading Value here always
                    // yields the evasion action.
                    _match.ReplayLogger.BeginTackleSucess(playerRequest.player, playerRequest.target, isFumble, tacklePlayerRequest.Value.action);
                  }

                  // Fight success !
                  if (tackleFigthDiceResult > 0 && playerRequest.target.BodyData.Speed != 0)
                  {
                    // Example: a fight result of 8 with target speed 3 gives max(4, 3) = 4. Both
                    // bodies receive the same arguments, with distance 8 along the target's
                    // direction.
                    float fallSpeed = Math.Max(tackleFigthDiceResult * 0.5f, playerRequest.target.BodyData.Speed);

                    EvArgPlayerFall fallArgs = new EvArgPlayerFall(fallSpeed, tackleFigthDiceResult, playerRequest.target.BodyData.Direction, isFumble);
                    playerRequest.target.BodyData.Send(Player.EventID.Fall, fallArgs);
                    playerRequest.player.BodyData.Send(Player.EventID.Fall, fallArgs);
                  }
                  else if (tackleFigthDiceResult < 0 && playerRequest.player.BodyData.Speed != 0)
                  {
                    // Example: a fight result of -6 with tackler speed 5 gives max(3, 5) = 5. Both
                    // bodies get distance 6 along the tackler's direction.
                    float fallSpeed = Math.Max(-tackleFigthDiceResult * 0.5f, playerRequest.player.BodyData.Speed);

                    EvArgPlayerFall fallArgs = new EvArgPlayerFall(fallSpeed, -tackleFigthDiceResult, playerRequest.player.BodyData.Direction, isFumble);
                    playerRequest.target.BodyData.Send(Player.EventID.Fall, fallArgs);
                    playerRequest.player.BodyData.Send(Player.EventID.Fall, fallArgs);
                  }
                  else
                  {
                    // A zero result, or a driving player who is standing still, makes both players
                    // fall in place along their own directions.
                    EvArgPlayerFall fallTargetArgs = new EvArgPlayerFall(0, 0, playerRequest.target.BodyData.Direction, isFumble);
                    EvArgPlayerFall fallPlayerArgs = new EvArgPlayerFall(0, 0, playerRequest.player.BodyData.Direction, isFumble);
                    playerRequest.target.BodyData.Send(Player.EventID.Fall, fallTargetArgs);
                    playerRequest.player.BodyData.Send(Player.EventID.Fall, fallPlayerArgs);
                  }
                }
              }
            }

            break;
          default:
            break;
        }
      }

      // Clearing after the loop means requests queued during this pass would be dropped too, so
      // all requests for a step must be queued before Resolve.
      PlayerRequests.Clear();
    }
    #endregion
    #endregion
  }
}
