/*
 * Holds the result of one vision pass: the opponents and teammates inside the cone, plus every
 * opponent with its distance.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using Utils=SimulationServer.Utils;
using Structs = SimulationServer.Structs;

namespace SimulationServer.Simulation
{
	public class PlayersInFieldOfVision
	{
		public List<PlayerAndDist> Opponents { get; private set; }
		public List<PlayerAndDist> TeamMates { get; private set; }
		public List<PlayerAndDist> WholeOpponents { get; private set; }

		public PlayersInFieldOfVision()
		{
			this.Opponents = new List<PlayerAndDist>(11);
			this.TeamMates = new List<PlayerAndDist>(10);
			this.WholeOpponents = new List<PlayerAndDist>(11);
		}

		/// <summary>
		/// Leaves WholeOpponents intact; FieldOfVision empties that list separately at the start of
		/// each visit.
		/// </summary>
		public void Clear()
		{
			this.Opponents.Clear();
			this.TeamMates.Clear();
		}

		/// <summary>
		/// Scans linearly and ignores a player already present, so the first distance and angle
		/// recorded for that player stay.
		/// </summary>
		public void AddOpponent(Player player, float distance, float angle)
		{
			foreach (PlayerAndDist plyAndDist in this.Opponents)
			{
				if (plyAndDist.Player == player)
				{
					return;
				}
			}
			this.Opponents.Add(new PlayerAndDist(player, distance, angle));
		}

		public void AddTeamMate(Player player, float distance, float angle)
		{
			foreach (PlayerAndDist plyAndDist in this.TeamMates)
			{
				if (plyAndDist.Player == player)
				{
					return;
				}
			}
			this.TeamMates.Add(new PlayerAndDist(player, distance, angle));
		}

		/// <summary>
		/// Has no duplicate check, so the list has to be emptied before each pass refills it.
		/// </summary>
		public void AddWholeOpponent(Player player, float distance, float angle)
		{
			this.WholeOpponents.Add(new PlayerAndDist(player, distance, angle));
		}
	}
}
