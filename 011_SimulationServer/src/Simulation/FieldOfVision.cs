/*
 * For each player logic state with a pending vision request, finds the teammates and opponents
 * inside its view cone and range, and picks a steering direction that bends away from them.
 * Visit(Team) walks the body states, which do nothing here, then the logic states. Each logic
 * visit refills the state's PlayersInFOV and DirectionEvalList and, when passing, the attacker's
 * run destinations, then marks the request done. The scratch lists and arrays are instance fields
 * reused between visits, so visits on one instance have to run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Structs=SimulationServer.Structs;
using System.Windows;
using System.Windows.Media.Media3D;
using SimulationServer.Utils;
using Utils=SimulationServer.Utils;
using Simulation=SimulationServer.Simulation;

namespace SimulationServer.Simulation
{
	/// <summary>
	/// Classe qui gère la vision de tous les joueurs de tous les matchs
	/// </summary>
	public class FieldOfVision : IVisitor
	{
		/// <summary>
		/// Zero means no range limit: the range test in Visit passes every player when Distance is
		/// 0.
		/// </summary>
		public static readonly float InfiniteDistance = 0.0f;
		public static readonly float DefaultAngleOfVision = 360f;
		public static readonly int DefaultVisionSteps = 16;

		private Match _match;
		/// <summary>
		/// Candidate directions are the request direction turned from -RANGE_ANGLE to +RANGE_ANGLE
		/// degrees in STEP_ANGLE steps. With -10..10 by 1, numChoices is 21, matching the 21 slots
		/// of arrayVector and arrayChoice.
		/// </summary>
		private static int RANGE_ANGLE = 10;
		private static int STEP_ANGLE = 1;
		private static int numChoices = ((RANGE_ANGLE * 2) / STEP_ANGLE) + 1;

		
		public FieldOfVision(Match match)
		{
			_match = match;
		}

		#region IVisitor Members

		public void Visit(Team team)
		{
			foreach (PlayerBodyFSMData bodyData in team.PlayerBodyDatas)
			{
				bodyData.Accept(this);
			}
			foreach (PlayerLogicFSMData logicData in team.PlayerLogicDatas)
			{
				logicData.Accept(this);
			}
		}

		public void Visit(Simulation.BallData ballData)
		{
			throw new Exception("" + this + "Cannot visit Ball Data");
		}


		/// <summary>
		/// Refilled on every requested visit with the offsets from the player to the opponents and
		/// teammates in view, which later serve as obstacles.
		/// </summary>
		List<Vector3D> vectorOpponent = new List<Vector3D>(11);
		List<Vector3D> vectorTeamMate = new List<Vector3D>(11);

		/// <summary>
		/// For candidate step i, slot i + RANGE_ANGLE holds the turned direction (null if its tip
		/// leaves the field) and the lowest obstacle cost found for it. 1e+32 marks a slot with no
		/// cost yet.
		/// </summary>
		Vector3D?[] arrayVector = new Vector3D?[RANGE_ANGLE * 2 + 1];
		float[] arrayChoice = new float[numChoices];

		public float GetOpponentScore()
		{
			return 0.2f;
		}

		public float GetTeamMateScore()
		{
			return 0.1f;
		}

        /// <summary>
        /// Fills WholeOpponents with the distance to each player of the opposing team, with angle
        /// 0. This path is used when no vision request is pending.
        /// </summary>
        private void ComputeWholeOpponentDistance(PlayerLogicFSMData logicData)
        {
			List<PlayerBodyFSMData> foeTeamsDatas = logicData.GetOpponentTeam(_match).PlayerBodyDatas;

			foreach (PlayerBodyFSMData bodyData in foeTeamsDatas)
			{
				Vector3D vectorOpponent = bodyData.Position - logicData.Player.BodyData.Position;
				float distOpponent = (float)vectorOpponent.Length;
				logicData.PlayersInFOV.AddWholeOpponent(bodyData.Player, distOpponent, 0.0f);
			}
        }

		public void Visit(Simulation.PlayerLogicFSMData logicData)
        {
			// Emptied on every visit, requested or not, because PlayersInFOV.Clear leaves this
			// list alone and both paths refill it.
			logicData.PlayersInFOV.WholeOpponents.Clear();

			// Without a request only the opponent distances are refreshed. Opponents, TeamMates
			// and DirectionEvalList keep their previous contents.
			if (logicData.RequestFieldOfVision.IsRequested == false)
			{
				ComputeWholeOpponentDistance(logicData);
				return;
			}

			logicData.DirectionEvalList.Clear();
			logicData.PlayersInFOV.Clear();

			// Direction en cours du joueur
			Vector3D curDirection;
			if (logicData.RequestFieldOfVision.IsDirectionRequest)
			{
				curDirection = logicData.RequestFieldOfVision.Direction;
			}
			else
			{
				// A destination request becomes the vector from the player to that point. Its
				// length matters later, because the candidate tips are tested against the field
				// edge.
				curDirection = logicData.RequestFieldOfVision.Destination - logicData.Player.BodyData.Position;
			}

			// Passe
			Point3D playerPos = logicData.Player.BodyData.Position;
			// Uses the player's own X, so this vector runs only along Y, toward the match's
			// GamePosition Y.
			Vector3D playerToCorner45 = new Point3D(playerPos.X, _match.GamePosition.Y, 0) - playerPos;
			Vector3D runDir0 = playerToCorner45;
			// Scaled by √2 so that a 45° turn still reaches the same Y line. For example, (0,10,0)
			// turned becomes about (±7.07,7.07,0), and times √2 gives (±10,10,0).
			Vector3D runDir45 = Tools.Rotate45(playerToCorner45, false) * Math.Sqrt(2);
			Vector3D runDirM45 = Tools.Rotate45(playerToCorner45, true) * Math.Sqrt(2);

			// Half the corridor width, converted from yards to meters. An opponent within this
			// radius of a run line blocks that run.
			float passRunRadius = Tools.YardToMeter(_match.Formula.GetPassRunCorridorWidthValue(logicData.Player).Value) / 2;
				
			int nbObstacleInPath0 = 0;
			int nbObstacleInPath45 = 0;
			int nbObstacleInPathM45 = 0;

			vectorOpponent.Clear();
			vectorTeamMate.Clear();

			Vector angleDirection = new Vector();
			Vector player2Direction = new Vector();


			// Calcul du score de chaque joueur
			for (int t = 0; t < 2; t++)
			{
				// Both teams are scanned, and the player itself is skipped by reference.
				foreach (PlayerBodyFSMData bodyData in _match.Teams[t].PlayerBodyDatas)
				{
					// Exclu le joueur courant
					if (bodyData.Player != logicData.Player)
					{
						Vector3D vectorToPlayer = bodyData.Position - logicData.Player.BodyData.Position;

						// Every opponent is added to WholeOpponents with angle 0, before the range
						// and angle filters apply.
						if (logicData.Player.TeamIndex != bodyData.Player.TeamIndex)
							logicData.PlayersInFOV.AddWholeOpponent(bodyData.Player, (float)vectorToPlayer.Length, 0.0f);

						// Distance trop lointaine
						if (vectorToPlayer.Length < logicData.FovParameters.Distance || logicData.FovParameters.Distance == 0.0f)
						{
							angleDirection.X = vectorToPlayer.X;
							angleDirection.Y = vectorToPlayer.Y;
							player2Direction.X = curDirection.X;
							player2Direction.Y = curDirection.Y;
							// Signed degrees in (-180, 180] from the player-to-other vector to the
							// facing direction, measured in XY only. The cone test compares the
							// absolute value, so the default 360 admits everyone.
							float angle = (float)Vector.AngleBetween(angleDirection, player2Direction);

							// Angle trop lointain
							if (Math.Abs(angle) <= logicData.FovParameters.Angle)
							{
								// Adversaire
								if (logicData.Player.TeamIndex != bodyData.Player.TeamIndex)
								{
									// The Target is left out of the obstacle list, so steering
									// never bends away from it. It still goes into Opponents
									// below.
									if (logicData.FovParameters.Target == null || bodyData.Player != logicData.FovParameters.Target)
									{
										vectorOpponent.Add(vectorToPlayer);
									}

									//For Pass
									if (logicData.FovParameters.DoingPass)
									{
										Point3D opponentPosition = bodyData.Position;

										Point3D interRun0 = GeometryTool.GetIntersectPointWithVector(playerPos, runDir0, opponentPosition);
										Point3D interRun45 = GeometryTool.GetIntersectPointWithVector(playerPos, runDir45, opponentPosition);
										Point3D interRunM45 = GeometryTool.GetIntersectPointWithVector(playerPos, runDirM45, opponentPosition);

										// An opponent counts as blocking a run when it lies within
										// passRunRadius of the point that
										// GetIntersectPointWithVector returns for that run line.
										if (Tools.DistanceIsLowerThan(opponentPosition, interRun0, passRunRadius))
											nbObstacleInPath0++;

										if (Tools.DistanceIsLowerThan(opponentPosition, interRun45, passRunRadius))
											nbObstacleInPath45++;

										if (Tools.DistanceIsLowerThan(opponentPosition, interRunM45, passRunRadius))
											nbObstacleInPathM45++;
									}

									logicData.PlayersInFOV.AddOpponent(bodyData.Player, (float)vectorToPlayer.Length, angle);
								}
								// Coéquipier
								else
								{
									vectorTeamMate.Add(vectorToPlayer);
									logicData.PlayersInFOV.AddTeamMate(bodyData.Player, (float)vectorToPlayer.Length, angle);
								}
							}
						}
					}
				}
			}


			if (logicData.FovParameters.DoingPass)
			{
				PlayerLogicAttackFSMData logicDataAttack = logicData as PlayerLogicAttackFSMData;
				logicDataAttack.PassRunDestinations.Clear();

				// Only runs with no blocking opponent in view become destinations. Each one is the
				// player's position plus the run vector, so there are 0 to 3 entries.
				if (nbObstacleInPath0 == 0)
					logicDataAttack.PassRunDestinations.Add(playerPos + runDir0);
				if (nbObstacleInPath45 == 0)
					logicDataAttack.PassRunDestinations.Add(playerPos + runDir45);
				if (nbObstacleInPathM45 == 0)
					logicDataAttack.PassRunDestinations.Add(playerPos + runDirM45);
			}


			// NoPath skips obstacle scoring: the request direction is normalized and returned with
			// evaluation 0.
			if (logicData.FovParameters.PathFind == FieldOfVisionParameters.PathFindType.NoPath)
			{
				curDirection.Normalize();
				logicData.DirectionEvalList.Add(new DirectionEval(curDirection, 0.0f));
				logicData.RequestFieldOfVision.RequestDone();
				return;
			}

			//test angle
			for (int i = -RANGE_ANGLE; i <= RANGE_ANGLE; i += STEP_ANGLE)
			{
				// The tip (the player's position plus the turned vector) must lie strictly inside
				// the field's half width in X. A turned direction whose tip falls outside is
				// stored as null and is never chosen.
				Vector3D RotateDirection = GeometryTool.RotateVector(curDirection, i, true);
				Point3D positionRotateDirection = logicData.Player.BodyData.Position + RotateDirection;
				if (((positionRotateDirection.X < Constant.FieldWidthHalf) && (positionRotateDirection.X > -Constant.FieldWidthHalf)))
					arrayVector[i + RANGE_ANGLE] = RotateDirection;
				else
					arrayVector[i + RANGE_ANGLE] = null;
				arrayChoice[i + RANGE_ANGLE] = 1e+32f;
			}

			// AvoidPath scores only opponents as obstacles. Every other path mode treats teammates
			// as obstacles too.
			foreach (Vector3D oppDirection in (logicData.FovParameters.PathFind == Simulation.FieldOfVisionParameters.PathFindType.AvoidPath ? vectorOpponent : vectorOpponent.Concat(vectorTeamMate)))
			{
				angleDirection.X = oppDirection.X;
				angleDirection.Y = oppDirection.Y;
				player2Direction.X = curDirection.X;
				player2Direction.Y = curDirection.Y;
				float angle = (float)Vector.AngleBetween(angleDirection, player2Direction);

				for (int j = -RANGE_ANGLE; j <= RANGE_ANGLE; j += STEP_ANGLE)
				{
					if (arrayVector[j + RANGE_ANGLE] != null)
					{
						float addArrayAngle = angle + Math.Abs(j);
						Vector3D vectDirection = (Vector3D)arrayVector[j + RANGE_ANGLE];
						Vector3D vectSuppVector = oppDirection - vectDirection;
						float vectSuppVectorLength = (float)vectSuppVector.Length;
						// An obstacle's cost for a candidate is its signed angle to the request
						// direction, plus the step size in degrees, plus 100 per unit of distance
						// between the obstacle and the candidate's tip. For example, angle 5 at
						// step -3 with the obstacle 1 unit from the tip gives 5 + 3 + 100 = 108.
						// Each slot keeps its lowest cost, which comes from its closest obstacle.
						float choice = addArrayAngle + vectSuppVectorLength * 100;
						if (choice < arrayChoice[j + RANGE_ANGLE])
						{
							arrayChoice[j + RANGE_ANGLE] = choice;
						}
					}
				}
			}

			Vector3D curDirectionEval = curDirection;
			float evalMax = float.MinValue;
			int idStepChoose = 0;
			// The straight-ahead slot seeds the best score, so a turned direction has to beat it
			// strictly to be chosen. With no obstacles every slot stays at 1e+32, and evalMax
			// stays float.MinValue.
			if(arrayChoice[RANGE_ANGLE]<1e+32)
				evalMax = arrayChoice[RANGE_ANGLE];
			bool contact = false;

			// Cost threshold below which an obstacle near the straight line (steps -1, 0 and 1)
			// counts as contact: 150 for RoughPath, 75 otherwise.
			int limitAngleChoice = 75;
			switch (logicData.FovParameters.PathFind)
			{
				case FieldOfVisionParameters.PathFindType.RoughPath: 
					limitAngleChoice = 150;
					break;
				case FieldOfVisionParameters.PathFindType.RoughPathContact:
					limitAngleChoice = 75;
					break;
			}

			for (int i = -RANGE_ANGLE; i <= RANGE_ANGLE; i += STEP_ANGLE)
			{
				if (arrayVector[i + RANGE_ANGLE] != null)
				{
					Vector3D RotateDirection = (Vector3D)arrayVector[i + RANGE_ANGLE];

					if (i > -2 && i < 2 && arrayChoice[i + RANGE_ANGLE] < limitAngleChoice)//distance from straight line
					{
						contact = true;
					}

					// Keeps the candidate whose closest obstacle is costliest, that is, farthest
					// away. Ties keep the earlier step, since the scan runs from -10 upward.
					if (arrayChoice[i + RANGE_ANGLE] < 1e+32f && arrayChoice[i + RANGE_ANGLE] > evalMax)
					{
						evalMax = arrayChoice[i + RANGE_ANGLE];
						curDirectionEval = RotateDirection;
						idStepChoose = i;
					}
				}
			}
			if (logicData.FovParameters.PathFind == FieldOfVisionParameters.PathFindType.RoughPath || logicData.FovParameters.PathFind == FieldOfVisionParameters.PathFindType.RoughPathContact)
				{
					if (contact && idStepChoose != 0)
					{
						// On contact, a chosen turn is replaced by a full 45° turn of the request
						// direction toward the same side. idStepChoose / |idStepChoose| is +1 or
						// -1.
						curDirectionEval = GeometryTool.RotateVector(curDirection, 45 * (idStepChoose / Math.Abs(idStepChoose)), true);
					}
				}
			curDirectionEval.Normalize();
			// Stores the chosen slot's cost as the evaluation, or float.MinValue when no obstacle
			// was scored. The request is then cleared, so later visits only refresh distances
			// until a new request arrives.
			logicData.DirectionEvalList.Add(new DirectionEval(curDirectionEval, evalMax));
			logicData.RequestFieldOfVision.RequestDone();

		}
		#endregion

		public void Visit(PlayerBodyFSMData bodyData)
		{
		}

		private float LineCrossingNotation(PlayerLogicFSMData logicData, ref Vector3D direction)
		{
			// Détermine une pénalité à appliquer dans le cas où il y a une ligne à traverser lors de la boucle de vision :
			float penality = 0;

			Boolean checkIfBall = false;

			//Determine the end point of a corner or a touch line threw
			Point3D borderPoint = new Point3D(0, 0, 0);

			//If a player is out side of the field (corner, touch line)
			if (Math.Abs(logicData.Player.BodyData.Position.X) > Field.BorderLimit)
			{
				checkIfBall = true;
				Point3D vect = logicData.Player.BodyData.Position;

				//Which side (Left approach or right approach)
				if (vect.X > 0)
				{
					borderPoint.X = Field.FieldWidth / 2;
				}
				else
				{
					borderPoint.X = -Field.FieldWidth / 2;
				}
			}

			if (checkIfBall)
			{
				//Special view for a ball on a border

				if (((logicData.Player.BodyData.Position.X > 0) && (direction.X > 0)) ||
					((logicData.Player.BodyData.Position.X < 0) && (direction.X < 0)))
				{
					Vector3D distanceShortPeriph = Utils.GeometryTool.GetIntersectFromVerticalWithVector(logicData.Player.BodyData.Position, direction, borderPoint) - logicData.Player.BodyData.Position;
					float distanceNorm = (float)distanceShortPeriph.Length;
					if (distanceNorm < Field.FieldSecurityDistanceToBorder)
					{
						penality = Field.FieldSecurityDistanceToBorder / distanceNorm;

						if (penality > 10)
						{
							penality = 10;
						}
					}
				}
			}
			return penality;
		}
	}
}
