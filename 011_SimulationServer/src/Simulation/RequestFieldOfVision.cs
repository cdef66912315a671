/*
 * One pending vision request for a player, aimed either by a direction or by a destination point.
 * FieldOfVision reads it and calls RequestDone once it has answered.
 */
using System;
using System.Windows.Media.Media3D;
using System.Windows;
using Simulation=SimulationServer.Simulation;
using Structs=SimulationServer.Structs;

namespace SimulationServer.Simulation
{
	public class RequestFieldOfVision
	{
		public Vector3D Direction { get; private set; }
		public Point3D Destination { get; private set; }
		public Boolean IsRequested { get; private set; }
		private Boolean _isDirectionRequest;
		public Boolean IsDirectionRequest { get { return _isDirectionRequest; } private set { _isDirectionRequest = value; } }

		public RequestFieldOfVision()
		{
		}

		/// <summary>
		/// Direction mode. Destination is reset to the origin so that only one aim is set.
		/// </summary>
		public void NewRequest(Vector3D Direction)
		{
			this.Destination = new Point3D();
			this.Direction = Direction;
			this.IsDirectionRequest = true;
			this.IsRequested = true;
		}

		/// <summary>
		/// Destination mode. FieldOfVision turns this point into the vector from the player to it.
		/// </summary>
		public void NewRequest(Point3D destination)
		{
			this.Direction = new Vector3D();
			this.Destination = destination;
			this.IsRequested = true;
			this.IsDirectionRequest = false;
		}

		public void RequestDone()
		{
			IsRequested = false;
		}

		/// <summary>
		/// Copies every value, including whether a request is still pending.
		/// </summary>
		public RequestFieldOfVision Clone()
		{
			return new RequestFieldOfVision { Direction = this.Direction , Destination = this.Destination , IsRequested = this.IsRequested , IsDirectionRequest = this.IsDirectionRequest};
		}
	}
}
