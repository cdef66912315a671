/*
 * Pairs a direction with its evaluation score so that lists of them can be sorted.
 */
using System;
using System.Windows.Media.Media3D;
using Structs=SimulationServer.Structs;

namespace SimulationServer.Simulation
{
	public class DirectionEval : IComparable<DirectionEval>
	{
		public Vector3D direction;
		public float evaluation;

		/// <summary>
		/// Orders ascending by evaluation. Only the sign of the difference is returned, so 0.3
		/// against 0.1 gives 1, and NaN compares as 0.
		/// </summary>
		public int CompareTo(DirectionEval dirEval)
		{
			float dist = this.evaluation - dirEval.evaluation;
			if (dist > 0) {
				return 1;
			} else if (dist < 0) {
				return -1;
			} else {
				return 0;
			}
		}

		public DirectionEval(Vector3D direction, float evaluation)
		{
			this.direction = direction;
			this.evaluation = evaluation;
		}

	}
}
