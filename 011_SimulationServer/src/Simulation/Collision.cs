/*
 * Detects close contact between the on-field players of both teams each tick and slows players who
 * run into someone. The work is split into three steps. Visiting each team once copies positions,
 * directions, weights and ball possession into a 2×11 snapshot. Update then tests every pair
 * within one yard. Visiting each team a second time sends a slow-down event to anyone who gained a
 * new contact. Each team's visit flag flips on every Visit call, so the calls must follow that
 * order.
 */
using System;
using System.Windows.Media.Media3D;
using SimulationServer.Simulation.Events;
using SimulationServer.Utils;

namespace SimulationServer.Simulation
{
    public class Collision : IVisitor
    {
        private readonly Match _match;
        /// <summary>
        /// Per-player snapshot for one tick, reused across ticks so the previous tick's contacts
        /// survive in OldObstacles2.
        /// </summary>
        private class PlayerCollision
        {
            public int Index { get; set; }
            public Vector3D Direction { get; set; }
            public Point3D Position { get; set; }
            public int Weight { get; set; }
            /// <summary>
            /// Summed weight of opponents newly met this tick; teammates add nothing.
            /// </summary>
            public int WeightObstacles { get; set; }
            public int NbCollisions { get; set; }
            /// <summary>
            /// Indexed by offset times 11 plus the other player's index, so teammates land on 0..10
            /// and opponents on 11..21; 22 slots are allocated.
            /// </summary>
            public bool[] Obstacles2 { get; set; }
            /// <summary>
            /// Previous tick's Obstacles2; a contact already in it is not counted again, so a
            /// player is slowed only when a contact starts.
            /// </summary>
            public bool[] OldObstacles2 { get; set; }
            public bool BallCarrier { get; set; }

            public PlayerCollision(int index)
            {
                Index = index;
            }
        }

        // Collision detection
        private PlayerCollision[,] _playersCollisions2; // dim : 2 teams * 11 players
        /// <summary>
        /// One flag per team, indexed by Team.Index: false means the next Visit runs the first
        /// pass, true means the second.
        /// </summary>
        private bool[] _teamVisited;

        public Collision(Match match)
        {
            _match = match;

            _playersCollisions2 = new PlayerCollision[2, 11];
            _teamVisited = new bool[2];
        }

        /// <summary>
        /// Drops every snapshot, so the next first pass rebuilds them with no memory of earlier
        /// contacts, and sets both teams back to the first pass.
        /// </summary>
        public void Clear()
        {
            Array.Clear(_playersCollisions2, 0, _playersCollisions2.Length);

            _teamVisited[0] = false;
            _teamVisited[1] = false;
        }

        public void Visit(Team team)
        {
            if (!_teamVisited[team.Index])
            {
                var o = 0;
                foreach (var player in team._playersOnField)
                {
                    VisitFirstPass(player.BodyData, o);
                    ++o;
                }
            }
            else
            {
                var o = 0;
                foreach (var player in team._playersOnField)
                {
                    VisitSecondPass(player.BodyData, o);
                    ++o;
                }
            }

            // This flip is what makes the next Visit of the same team run the other pass.
            _teamVisited[team.Index] = !_teamVisited[team.Index];
        }

        public void Visit(BallData ballData)
        {
            throw new Exception(this + "Cannot visit Ball data");
        }

        public void Visit(PlayerBodyFSMData data)
        {
            throw new Exception(this + "Cannot visit player data directly");
        }
        public void Visit(PlayerLogicFSMData logicData)
        {
            throw new Exception(this + "Cannot visit Player LogicData");
        }


        /// <summary>
        /// Creates the slot on first use, refreshes it from the body data and resets the per-tick
        /// counters. The two obstacle arrays are swapped rather than reallocated: last tick's
        /// contacts move to OldObstacles2, and the older array is cleared for reuse, with a new
        /// 22-slot array only the first time.
        /// </summary>
        public void VisitFirstPass(PlayerBodyFSMData bodyData, int index)
        {
            if (_playersCollisions2[bodyData.Player.TeamIndex, index] == null)
            {
                _playersCollisions2[bodyData.Player.TeamIndex, index] = new PlayerCollision(index);
            }

            var player = _playersCollisions2[bodyData.Player.TeamIndex, index];
            player.BallCarrier = bodyData.IsBallCarrier;
            player.Direction = bodyData.Direction;
            player.Position = bodyData.Position;
            player.Weight = (int)bodyData.Player.Weight;
            player.WeightObstacles = 0;
            player.NbCollisions = 0;

            var tmp = player.OldObstacles2;
            player.OldObstacles2 = player.Obstacles2;
            if (tmp == null)
            {
                player.Obstacles2 = new bool[22];
            }
            else
            {
                player.Obstacles2 = tmp;
                Array.Clear(player.Obstacles2, 0, player.Obstacles2.Length);
            }
        }

        /// <summary>
        /// Meant to run after Update; only players with at least one new contact this tick get a
        /// slow-down goal.
        /// </summary>
        public void VisitSecondPass(PlayerBodyFSMData bodyData, int index)
        {
            var player = _playersCollisions2[bodyData.Player.TeamIndex, index];

            if (player.NbCollisions > 0)
            {
                // Capped at 100: a keep value of 30 gives a goal of 70, while a negative keep
                // value gives 100.
                var newSpeedGoal = Math.Min(100,
                    100 - _match.Formula.GetCollisionSpeedKeepValue(bodyData.Player, player.WeightObstacles).Value);

                // Slow the player
                bodyData.Send(Player.EventID.SlowDown, new EvArgPlayerSlowDown(newSpeedGoal)); 
            }
        }

        /// <summary>
        /// Tests one pair and updates each side separately. The normal points from player2 to
        /// player1, so player1 is heading into player2 when its direction is more than 90 degrees
        /// from it, and player2 is heading into player1 when the angle is under 90. A ball carrier
        /// ignores contacts with teammates.
        /// </summary>
        private void EvalCollision2(PlayerCollision player1, PlayerCollision player2, bool teammate)
        {
            // Both teams must have had their first pass since their last second pass.
            if (!_teamVisited[0] || !_teamVisited[1])
            {
                throw new Exception("Collision Init failed");
            }

            if (Tools.DistanceIsLowerThan(player1.Position, player2.Position, Tools.YardToMeter(1)))
            {
                var normal = player1.Position - player2.Position;
                var offset = teammate ? 0 : 1;

                if (!player1.BallCarrier || !teammate)
                {
                    if (Vector3D.AngleBetween(normal, player1.Direction) > 90.0) // Good side
                    {
                        if (player1.OldObstacles2 == null || !player1.OldObstacles2[offset * 11 + player2.Index])
                        {
                            player1.WeightObstacles += teammate ? 0 : player2.Weight;
                            ++player1.NbCollisions;
                        }
                        // Marked even when not counted, so a continuing contact is still known
                        // next tick.
                        player1.Obstacles2[offset * 11 + player2.Index] = true;
                    }
                }

                if (!player2.BallCarrier || !teammate)
                {
                    if (Vector3D.AngleBetween(normal, player2.Direction) < 90.0) // Good side
                    {
                        if (player2.OldObstacles2 == null || !player2.OldObstacles2[offset * 11 + player1.Index])
                        {
                            player2.WeightObstacles += teammate ? 0 : player1.Weight;
                            ++player2.NbCollisions;
                        }
                        player2.Obstacles2[offset * 11 + player1.Index] = true;
                    }
                }

            }
        }


        /// <summary>
        /// Evaluates each unordered pair once: i == j pairs teammates with x &lt; y, and i &lt; j
        /// pairs every team 0 player with every team 1 player, for 55 + 55 + 121 calls.
        /// </summary>
        public void Update()
        {
            for (var i = 0; i < _playersCollisions2.GetLength(0); ++i)
            {
                for (var j = i; j < _playersCollisions2.GetLength(0); ++j)
                {
                    for (var x = 0; x < _playersCollisions2.GetLength(1); ++x)
                    {
                        var player1 = _playersCollisions2[i, x];

                        var start = i == j ? x + 1 : 0;
                        for (var y = start; y < _playersCollisions2.GetLength(1); ++y)
                        {
                            EvalCollision2(player1, _playersCollisions2[j, y], i == j);
                        }
                    }
                }
            }
        }
    }
}
