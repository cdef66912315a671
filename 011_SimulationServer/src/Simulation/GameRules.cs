/*
 * Decides the outcome of a moment of play by looking it up in a three-dimensional table. The table
 * is indexed by where the ball is, whether it is carried by attack or defense or lies in the air
 * or on the floor, and what action last sent it. The constructor fills every cell with Continue,
 * then overwrites each zone's slice, first with a zone-wide default, then per ball state, then
 * with single action cells, so later assignments win. Callers classify the ball with GetColZone,
 * GetColBall and GetColAction and pass the three results to GetRuleResult, which only reads the
 * table.
 */
using System;

namespace SimulationServer.Simulation
{
    public class GameRules
    {
        /* -------- Enumeration -------------*/
        public enum ColAction
        {
            /// <summary>
            /// Default covers ball events that GetColAction does not map to a specific action.
            /// MaxColumn is not an action; it counts the entries and sizes the innermost table
            /// dimension, which has 7 slots.
            /// </summary>
            Default,
            Pass,
            Kick,
            Punt,
            FieldGoal,
            Tackle,
            NoAction,
            MaxColumn
        }

        public enum ColBall
        {
            /// <summary>
            /// MaxColumn sizes the middle table dimension to the 4 ball states.
            /// </summary>
            Floor,
            Air,
            CarryAttack,
            CarryDefense,
            MaxColumn
        }

        /// <summary>
        /// Zones form the outer table index. OutEndZoneAttack and OutEndZoneDefense lie outside the
        /// field rectangle level with or beyond an end zone, and BetweenGoalPostDefense is carved
        /// out of the non-attacking end's outer area. MaxColumn counts the 7 zones.
        /// </summary>
        public enum ColZone
        {
            OutSide,
            OutEndZoneAttack,
            OutEndZoneDefense,
            EndZoneAttack,
            EndZoneDefense,
            InField,
            BetweenGoalPostDefense,
            MaxColumn
        }

        public enum RuleResult
        {
            /// <summary>
            /// Continue is the value every cell starts with, so any combination not set explicitly
            /// in the constructor yields it.
            /// </summary>
            Continue,   // 0
            NoProgress,
            Progress,
            SwitchProgress,
            SwitchProgressFault,
            SwitchNoProgress,
            SwitchProgressClamp,
            ProgressClamp, // 7
            PuntOnFloor,
            Touchback,
            Fumble,
            Touchdown,
            Safety,
            FieldGoal,
            FieldGoalFailed,
            Foul,
            TimeOut // 16
        }

        /*-------- Members -----------*/
        RuleResult[][][] _rulesMatrix;


        /*---------- Public ---------------*/

        public GameRules()
        {

            // Allocates a 7 x 4 x 7 jagged array sized by the MaxColumn entries and sets every
            // cell to Continue, which any cell not overwritten below keeps.
            _rulesMatrix = new RuleResult[(int)ColZone.MaxColumn][][];
            for (int i = 0; i < _rulesMatrix.Length; ++i)
            {
                _rulesMatrix[i] = new RuleResult[(int)ColBall.MaxColumn][];
                for (int j = 0; j < _rulesMatrix[i].Length; ++j)
                {
                    _rulesMatrix[i][j] = new RuleResult[(int)ColAction.MaxColumn];
                    for (int k = 0; k < _rulesMatrix[i][j].Length; ++k)
                    {
                        _rulesMatrix[i][j][k] = RuleResult.Continue;
                    }
                }
            }

            // OutSide, past a side line and level with the playing area: the default is Progress
            // for every cell, and the CarryAttack row keeps it unchanged.
            int zone_cur  = (int)ColZone.OutSide;
            int ball_cur;
            int action_cur;

            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Progress;
                }
            }

            // A defense carrier out of bounds gives SwitchProgress whatever the action.
            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgress;
            }

            // A ball in the air out of bounds gives NoProgress except for the three kick actions.
            // For example, Air with Kick gives SwitchProgressFault and Air with FieldGoal gives
            // FieldGoalFailed.
            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
            }

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgress;

            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgressFault;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;

            // The Floor row repeats the Air row exactly.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
            }
            
            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgress;

            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgressFault;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;

            // Beyond the attacking end: the default is NoProgress, then CarryAttack gives Safety
            // and CarryDefense gives SwitchProgressClamp for every action.
            zone_cur = (int)ColZone.OutEndZoneAttack;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
                }
            }

            ball_cur = (int)ColBall.CarryAttack;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Safety;
            }

            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgressClamp;
            }

            // Air stays NoProgress except Punt and Kick, which give Safety; FieldGoal keeps
            // NoProgress in this zone.
            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
            }

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Safety;
            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Safety;
            
            // A ball on the floor here gives Safety whatever the action.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Safety;
            }
            
            // Beyond the other end: the default is NoProgress, CarryDefense gives Touchback and
            // CarryAttack gives ProgressClamp for every action.
            zone_cur = (int)ColZone.OutEndZoneDefense;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
                }
            }

            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;
            }

            ball_cur = (int)ColBall.CarryAttack;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.ProgressClamp;
            }
            
            // Air gives NoProgress, with Punt and Kick giving Touchback and FieldGoal giving
            // FieldGoalFailed.
            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
            }

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;
            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;
            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;
            
            // Floor defaults to Touchback, with Pass overridden to NoProgress and FieldGoal to
            // FieldGoalFailed. Default, Kick, Punt, Tackle and NoAction stay Touchback.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;
            }

            action_cur = (int)ColAction.Pass;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;

            // Inside the attacking end zone, a defense carrier gives Touchdown for any action. An
            // attack carrier gives Continue except Tackle, which gives Safety, and Punt, which
            // gives Touchback.
            zone_cur = (int)ColZone.EndZoneAttack;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
                }
            }

            ball_cur = (int)ColBall.CarryAttack;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            action_cur = (int)ColAction.Tackle;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Safety;
            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchdown;
            }

            // A ball in the air inside this end zone always gives Continue.
            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            // Floor gives Fumble by default, NoProgress after a Pass and Continue with NoAction.
            // Default, Kick, Punt, Tackle and FieldGoal all stay Fumble.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Fumble;
            }
            action_cur = (int)ColAction.Pass;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;

            action_cur = (int)ColAction.NoAction;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;


            // Inside the other end zone the carrier rows flip. An attack carrier gives Touchdown
            // except after Punt, which gives Touchback. A defense carrier gives Continue except on
            // Tackle, which gives Touchback.
            zone_cur = (int)ColZone.EndZoneDefense;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
                }
            }

            ball_cur = (int)ColBall.CarryAttack;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchdown;
            }

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;


            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            action_cur = (int)ColAction.Tackle;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            // Floor gives Fumble by default, NoProgress after Pass, Touchback after Punt or Kick,
            // FieldGoalFailed after a field goal, and Continue with NoAction; Default and Tackle
            // stay Fumble.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Fumble;
            }
            action_cur = (int)ColAction.Pass;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;

            action_cur = (int)ColAction.NoAction;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;


            // Between the goal lines every cell gives Continue unless overridden. Tackling the
            // attack carrier gives Progress, tackling a defense carrier gives SwitchProgress, and
            // an attack carrier with Punt gives SwitchProgress.
            zone_cur = (int)ColZone.InField;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
                }
            }

            ball_cur = (int)ColBall.CarryAttack;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            action_cur = (int)ColAction.Tackle;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Progress;

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgress;

            ball_cur = (int)ColBall.CarryDefense;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            action_cur = (int)ColAction.Tackle;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.SwitchProgress;

            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;
            }

            // Floor gives Fumble by default and after Kick, Tackle or Default. It gives NoProgress
            // after Pass, PuntOnFloor after Punt, FieldGoalFailed after a field goal and Continue
            // with NoAction.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Fumble;
            }
            action_cur = (int)ColAction.Pass;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.PuntOnFloor;

            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Fumble;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;

            action_cur = (int)ColAction.NoAction;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Continue;


            // Above the uprights beyond the non-attacking end: the default is NoProgress, and both
            // carrier rows keep it. In the air a field goal gives FieldGoal, while Punt and Kick
            // give Touchback.
            zone_cur = (int)ColZone.BetweenGoalPostDefense;
            for (ball_cur = 0; ball_cur < _rulesMatrix[zone_cur].Length; ball_cur++)
            {
                for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
                {
                    _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
                }
            }

            ball_cur = (int)ColBall.Air;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.NoProgress;
            }

            action_cur = (int)ColAction.Punt;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            action_cur = (int)ColAction.Kick;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoal;

            // On the floor this zone gives Touchback for every action except FieldGoal, which
            // gives FieldGoalFailed.
            ball_cur = (int)ColBall.Floor;
            for (action_cur = 0; action_cur < _rulesMatrix[zone_cur][ball_cur].Length; action_cur++)
            {
                _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.Touchback;
            }

            action_cur = (int)ColAction.FieldGoal;
            _rulesMatrix[zone_cur][ball_cur][action_cur] = RuleResult.FieldGoalFailed;
        }

        public RuleResult GetRuleResult(ColZone colZone, ColBall colBall, ColAction colAction)
        {
            // Indexes the table directly, so passing MaxColumn or an out-of-range value cast to
            // one of the enums throws IndexOutOfRangeException instead of returning a default. For
            // example, InField with Floor and Punt returns PuntOnFloor.
            return _rulesMatrix[(int)colZone][(int)colBall][(int)colAction];
        }
        

        public ColZone GetColZone(BallData ballData, Field.EndZone endZoneAttack)
        {
            // Checks run in order and the first match wins. A ball inside both side lines and
            // short of both goal lines is InField. Otherwise, if it is still within the field
            // rectangle, it is EndZoneAttack on the half that matches endZoneAttack and
            // EndZoneDefense on the other half. An Undefined endZoneAttack never matches, so both
            // ends fall to the defense zones.
            if ((Math.Abs(ballData.Position.X) < Field.FieldWidth / 2f) && ( Math.Abs(ballData.Position.Y) < ((Field.FieldLength - 2f*Field.EndZoneWidth) / 2f)))
            {
                return ColZone.InField;
            }else if ((Math.Abs(ballData.Position.X) < Field.FieldWidth / 2f) && (Math.Abs(ballData.Position.Y) < Field.FieldLength/2f)
                && ( (ballData.Position.Y > 0) && (endZoneAttack == Field.EndZone.EndZoneTop ) || ((ballData.Position.Y < 0) && (endZoneAttack == Field.EndZone.EndZoneBottom ) ) ) )
            {
                return ColZone.EndZoneAttack;
            }else if ((Math.Abs(ballData.Position.X) < Field.FieldWidth / 2f) && (Math.Abs(ballData.Position.Y) < Field.FieldLength/2f))
            {
                return ColZone.EndZoneDefense;
            }else if ((Math.Abs(ballData.Position.Y) < (Field.FieldLength - 2f*Field.EndZoneWidth) / 2f))
            {
                // Outside the rectangle, only a ball level with the playing area is OutSide. A
                // ball past a side line but level with an end zone falls to the OutEndZone checks
                // instead.
                return ColZone.OutSide;
            }else if  ( (ballData.Position.Y > 0) && (endZoneAttack == Field.EndZone.EndZoneTop) || ((ballData.Position.Y < 0) && (endZoneAttack == Field.EndZone.EndZoneBottom) ) )
            {
                // For example, with endZoneAttack EndZoneTop, a ball at X = 0 and Y just beyond
                // FieldLength / 2 fails every earlier test and lands here because Y > 0.
                return ColZone.OutEndZoneAttack;
            }else if ((Math.Abs(ballData.Position.X) < Field.UprightWidth / 2f) && (ballData.Position.Z > Field.UprightUp))
            {
                // This point is reached only on the non-attacking half, outside the rectangle and
                // at or past the goal-line distance. A ball within half UprightWidth of X = 0 and
                // higher than UprightUp counts here; any other ball counts as OutEndZoneDefense.
                return ColZone.BetweenGoalPostDefense;
            }
                 
            return ColZone.OutEndZoneDefense;
        }

        public ColBall GetColBall(BallData ballData, int indexAttack)
        {
            // A carried ball is classified by the carrier's team regardless of its height.
            // indexAttack must use the same numbering as TeamIndex.
            if (ballData.Player != null)
            {
                if (ballData.Player.TeamIndex == indexAttack) {
                    return ColBall.CarryAttack; 
                } else {
                    return ColBall.CarryDefense;
                }
            } else if (ballData.Position.Z <= 0) {
                // A loose ball counts as Floor when Z is 0 or below, and as Air otherwise.
                return ColBall.Floor;
            } else {
                return ColBall.Air;
            }
        }

        public ColAction GetColAction(BallData ballData, bool tackleHappen)
        {
            // A tackle overrides the ball's origin event, so a tackled carrier after a Pass still
            // maps to Tackle.
            if (tackleHappen)
            {
                return ColAction.Tackle;
            } 
            else 
            {
                switch (ballData.OriginEvent)
                {
                case BallFSM.EventID.Pass:
                    return ColAction.Pass;
                case BallFSM.EventID.Punt:
                    return ColAction.Punt;
                case BallFSM.EventID.Kick:
                    return ColAction.Kick;
                case BallFSM.EventID.FieldGoal:
                    return ColAction.FieldGoal;
                // Snap and Placement both map to NoAction, which several Floor rows treat as
                // Continue rather than Fumble. Any other event falls to Default.
                case BallFSM.EventID.Snap:
                case BallFSM.EventID.Placement:
                    return ColAction.NoAction;
                default:
                    return ColAction.Default;
                }
            }
        }
    }
}
