/*
 * Holds the settings for one player's vision pass: cone angle in degrees, range, the target
 * excluded from obstacles, the path mode, and whether pass runs are checked. Each setter changes
 * only the values it names, and all others keep their earlier values.
 */
using System.Windows.Media.Media3D;
using Structs=SimulationServer.Structs;
using Simulation=SimulationServer.Simulation;

namespace SimulationServer.Simulation
{
	public class FieldOfVisionParameters
	{
		public int Steps { get; private set; }
		public bool DoingPass { get; set; }
		public float Angle { get; private set; }
		public float Distance { get; private set; }
		public Player Target { get; private set; }
		
		public PathFindType PathFind { get; private set; }

		/// <summary>
		/// Selects how FieldOfVision steers. NoPath keeps the request direction, and AvoidPath
		/// treats only opponents as obstacles. Every other mode also counts teammates, and the two
		/// rough modes allow a 45° swerve on contact.
		/// </summary>
		public enum PathFindType
		{
			NoPath,
			SmoothPath,
			RoughPath,
			RoughPathContact,
			AvoidPath
		}

		public FieldOfVisionParameters()
		{
			SetToDefault();
		}

		public FieldOfVisionParameters(Player target)
		{
			SetToDefault();
			
			Target = target;
		}

		/// <summary>
		/// Leaves DoingPass false and sets SmoothPath explicitly instead of calling SetToDefault.
		/// </summary>
		public FieldOfVisionParameters(int steps, float angle, float distance, Player target)
		{
			Steps = steps;
			Angle = angle;
			Distance = distance;
			Target = target;
			PathFind = PathFindType.SmoothPath;
		}

		public FieldOfVisionParameters Clone()
		{
			// Copies all six values into a new instance. The Target reference is shared, not
			// cloned.
			return new FieldOfVisionParameters { Steps = this.Steps, Angle = this.Angle, Distance = this.Distance, Target = this.Target, PathFind = this.PathFind, DoingPass = this.DoingPass};
		}

		/// <summary>
		/// Sets 16 steps, a 360° angle and distance 0 (no range limit) with SmoothPath. DoingPass
		/// is left as it was.
		/// </summary>
		public void SetToDefault()
		{
			Steps = FieldOfVision.DefaultVisionSteps;
			Angle = FieldOfVision.DefaultAngleOfVision;
			Distance = FieldOfVision.InfiniteDistance;
			Target = null;
			
			PathFind = PathFindType.SmoothPath;
		}

		/// <summary>
		/// A narrow, short check: 5° either side within 3 units. DoingPass is again left as it was.
		/// </summary>
		public void SetBlinker()
		{
			Steps = 1;
			Angle = 5;
			Distance = 3;
			Target = null;

			PathFind = PathFindType.SmoothPath;
		}
		public void Set(float angle,float distance)
		{
			this.Angle = angle;
			this.Distance = distance;
		}

		public void Set(float angle, float distance, int steps)
		{
			this.Steps = steps;
			this.Angle = angle;
			this.Distance = distance;
		}

		public void Set(float angle, float distance, int steps, Player target)
		{
			this.Steps = steps;
			this.Angle = angle;
			this.Distance = distance;
			this.Target = target;
		}

		public void Set(float angle, float distance, PathFindType pathFind)
		{
			this.Angle = angle;
			this.Distance = distance;
			this.PathFind = pathFind;
		}

		public void SetDistance(float distance)
		{
			this.Distance = distance;
		}

		public void SetTarget(Player target)
		{
			this.Target = target;
		}

		public void SetSteps(int steps)
		{
			this.Steps = steps;
		}

		public void SetPathFind(PathFindType pathFind)
		{
			this.PathFind = pathFind;
		}

		/// <summary>
		/// Besides setting the mode and target, this also narrows the cone to 90° and the range to
		/// 2.
		/// </summary>
		public void SetPathFindTarget(PathFindType pathFind, Player target)
		{
			this.PathFind = pathFind;
			this.Target = target;
			this.Angle = 90.0f;
			this.Distance = 2.0f;
		}
	}
}
