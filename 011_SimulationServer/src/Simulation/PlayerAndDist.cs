/*
 * Pairs a player with a distance and an angle, the entry type of the field-of-vision lists, and
 * supplies comparers for sorting by either value.
 */
using System;
using System.Windows.Media.Media3D;
using System.Windows;
using Structs = SimulationServer.Structs;

namespace SimulationServer.Simulation
{
	public struct PlayerAndDist : IComparable<PlayerAndDist>
	{
		public Player Player;
		public float distance;
		public float angle;

		/// <summary>
		/// Ascending by distance. Only the sign of the difference is returned, and NaN compares as
		/// 0.
		/// </summary>
		public int CompareTo(PlayerAndDist plyAndDist)
		{
			float dist = this.distance - plyAndDist.distance;
			if (dist > 0)
			{
				return 1;
			}
			else if (dist < 0)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Comparison delegate for List.Sort, ascending by angle.
		/// </summary>
		public static int CompareAngle(PlayerAndDist plyAndDist1, PlayerAndDist plyAndDist2)
		{
			float dist = plyAndDist1.angle - plyAndDist2.angle;
			if (dist > 0)
			{
				return 1;
			}
			else if (dist < 0)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Same as CompareAngle with the operands swapped, so descending by angle.
		/// </summary>
		public static int CompareAngleReverse(PlayerAndDist plyAndDist1, PlayerAndDist plyAndDist2)
		{
			float dist = plyAndDist2.angle - plyAndDist1.angle;
			if (dist > 0)
			{
				return 1;
			}
			else if (dist < 0)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Descending by distance, so the nearest entry comes last.
		/// </summary>
		public static int CompareReverse(PlayerAndDist plyAndDist1, PlayerAndDist plyAndDist2)
		{
			float dist = plyAndDist2.distance - plyAndDist1.distance;
			if (dist > 0)
			{
				return 1;
			}
			else if (dist < 0)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}


		public PlayerAndDist(Player player, float distance, float angle)
		{
			this.Player = player;
			this.distance = distance;
			this.angle = angle;
		}

		/// <summary>
		/// A default-constructed struct has a null Player, so this tells an unset entry from a real
		/// one.
		/// </summary>
		public Boolean IsEmpty()
		{
			return this.Player == null;
		}
	}
}
