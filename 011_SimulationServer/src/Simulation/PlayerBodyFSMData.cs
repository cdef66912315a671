/*
 * Holds one player's physical state, which a body state machine reads and writes: position,
 * facing, movement targets, and pass, block and fall values. The constructor derives two movement
 * values from the player's characteristics once. Reset returns each mutable value to its default
 * before calling the base reset, and Clone copies them into a new or given instance and then
 * copies the base state. The two direction-enum properties map a vector to one of eight 45-degree
 * sectors each time they are read, so they follow the current Direction and LookAt.
 */
using SimulationServer.Simulation.Formula;
using System;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
	public class PlayerBodyFSMData : AbstractPlayerFSMData
	{
		public Player Player { get; private set; }
		public Point3D Position { get; set; }
		public Vector3D LookAt { get; set; }

		/// <summary>
		/// Computed once in the constructor from Player.Acceleration; it is readonly, so neither
		/// Reset nor the copy overload of Clone changes it.
		/// </summary>
		public readonly float t10Yards;

		public readonly float v40Yards;

		public PlayerDirection LookAtEnum
		{
			get { return VectorToEnum(LookAt); }
		}

		public Vector3D Direction { get; set; }
		public PlayerDirection DirectionEnum
		{
			get { return VectorToEnum(Direction); }
		}

		public Player.MoveType MoveType { get; set; }
		public int NbPoints { get; set; }
		public bool IsBallCarrier { get; set; }
		public bool IsAnHardReceiving { get; set; }

		//Gestion déplacement
		public Vector3D TargetDirection { get; set; }
		public Point3D TargetPosition { get; set; }
		public float Speed { get; set; }
		public float FallDistance { get; set; }

		//gestion ballon
		public Vector3D PassSpeedVector { get; set; }
		public float PassDistance { get; set; }
		public bool PassForced { get; set; }

		//gestion blocking
		public float BlockTime { get; set; }
		public int NbBlock { get; set; }
		public bool IsBlocked { get; set; }
		public float ReceivingSpeedReductionTime { get; set; }
		public float TackleResistSpeedReductionTime { get; set; }

		//Fumble
		public bool FumbleOnFall { get; set; }

		public enum PlayerDirection
		{
			D0,
			D45,
			D90,
			D135,
			D180,
			D225,
			D270,
			D315
		};

		/// <summary>
		/// Player.Acceleration and Player.Speed are read here, so the player must be non-null and
		/// its characteristics set before construction.
		/// </summary>
		public PlayerBodyFSMData(Player player)
		{
			Player = player;
			t10Yards = Physic.GetAccelerationFromCharac(Player.Acceleration);
			v40Yards = Physic.GetSpeedFromCharac(Player.Speed);
		}

		/// <summary>
		/// Hands this data to the given body state machine's InitData.
		/// </summary>
		public void Init(PlayerBodyFSM bodyStateMachine)
		{
			bodyStateMachine.InitData(this);
		}

		/// <summary>
		/// ReceivingSpeedReductionTime, TackleResistSpeedReductionTime and FumbleOnFall are also
		/// reset here, so no values from the previous use remain.
		/// </summary>
		public override void Reset()
		{
			Position = new Point3D();
			Direction = new Vector3D();
			LookAt = new Vector3D();
			MoveType = Player.MoveType.Default;
			NbPoints = 0;
			IsBallCarrier = false;
			IsAnHardReceiving = false;
			TargetDirection = new Vector3D();
			TargetPosition = new Point3D();
			Speed = 0;
			FallDistance = 0;
			PassSpeedVector = new Vector3D();
			PassDistance = 0;
			PassForced = false;
			BlockTime = 0;
			NbBlock = 0;
			IsBlocked = false;
			ReceivingSpeedReductionTime = 0;
			TackleResistSpeedReductionTime = 0;
			FumbleOnFall = false;
			base.Reset();
		}

		/// <summary>
		/// Accepts the specified visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public void Accept(IVisitor visitor)
		{
			visitor.Visit(this);
		}

		#region CLONE
		/// <summary>
		/// Méthode Clone
		/// </summary>
		public PlayerBodyFSMData Clone()
		{
            // The new instance recomputes t10Yards and v40Yards from the same Player, because the
            // copy overload below does not touch the readonly fields.
            var cloneData = new PlayerBodyFSMData(Player);
			cloneData = Clone(cloneData);
			return cloneData;
		}

		/// <summary>
		/// Clones the specified player body FSM data.
		/// </summary>
		/// <param name="cloneData">The clone data.</param>
		/// <returns></returns>
		public PlayerBodyFSMData Clone(PlayerBodyFSMData cloneData)
		{
			cloneData.Direction = Direction;
			cloneData.Position = Position;
			cloneData.LookAt = LookAt;
			cloneData.MoveType = MoveType;
			cloneData.NbPoints = NbPoints;
			cloneData.IsBallCarrier = IsBallCarrier;
            cloneData.IsAnHardReceiving = IsAnHardReceiving;
            cloneData.PassSpeedVector = PassSpeedVector;
			cloneData.PassDistance = PassDistance;
			cloneData.PassForced = PassForced;
			cloneData.TargetDirection = TargetDirection;
			cloneData.TargetPosition = TargetPosition;
			cloneData.Speed = Speed;
			cloneData.BlockTime = BlockTime;
			cloneData.NbBlock = NbBlock;
			cloneData.IsBlocked = IsBlocked;
			cloneData.FallDistance = FallDistance;
			cloneData.ReceivingSpeedReductionTime = ReceivingSpeedReductionTime;
			cloneData.TackleResistSpeedReductionTime = TackleResistSpeedReductionTime;
			//Fumble
			cloneData.FumbleOnFall = FumbleOnFall;

			// The base state machine data is copied after the player fields, and the same instance
			// that was passed in is returned.
			base.Clone(cloneData);
			return cloneData;
		}
		#endregion

		private PlayerDirection VectorToEnum(Vector3D vector)
		{
			// Atan2(0, 1) is zero, so angle is the vector's heading in radians, between -PI and
			// PI; a zero vector gives Atan2(0, 0) = 0 and maps to D0. Taking Constant.PI as pi, a
			// vector (0, 1) gives angle PI/2, octant -2, index -2 and then D270.
			float angle = (float)Math.Atan2(vector.Y, vector.X) - (float)Math.Atan2(0, 1);
			float octant = -angle / (Constant.PI / 4);
			int index = (int)Math.Round(octant);
			// Adding 8 before the modulo keeps negative indexes in 0..7. A heading near PI gives
			// octant -4, and one near -PI gives 4; both map to D180.
			return (PlayerDirection)((index + 8) % 8);
		}
	}
}
