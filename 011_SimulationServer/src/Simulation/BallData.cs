/*
 * Holds the ball's state for a passive state machine: speed, position, direction, initial velocity
 * and position, trajectory start time, deflections, origin event, bounce count and the current and
 * previous player. Reset restores the defaults, and the constructor runs it once the deflection
 * list exists. Assigning Player records the old player and raises PlayerChanged. Clone copies
 * every field into a new or given instance, and Send and SendPriority turn the ball's event enum
 * into the int ids the base machine takes.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using Sanford.StateMachineToolkit;
using SimulationServer.Simulation.Events;
namespace SimulationServer.Simulation
{
    public class BallData : PassiveStateMachineData
    {
        #region Parameters

        /// <summary>
        /// A deflection pairs a direction with a start time; Clone builds new Deflection objects,
        /// so a clone never shares them with its source.
        /// </summary>
        public class Deflection
        {
            public Vector3D direction;
            public float startTime;
            public Deflection(Vector3D direction, float startTime)
            {
                this.direction = direction;
                this.startTime = startTime;
            }
        }

        /// <summary>
        /// Classe de donnée de la Balle
        /// </summary>
        public float Speed { get; set; }

        /** Position de la balle */
        public Point3D Position { get; set; }

        /** Direction de la balle */
        public Vector3D Direction { get; set; }

        public Vector3D VInit { get; set; }

        /** Position Initiale de la balle*/
        public Point3D PInit { get; set; }

        /** Temps du début de la trajectoire de la balle*/
        public float Time { get; set; }

        public List<Deflection> Deflections { get; set; }

        public BallFSM.EventID OriginEvent { get; set; }

		public int NumberBounce { get; set; }

        private Player _previousPlayer;
        /// <summary>
        /// Null writes are ignored, so this keeps the last non-null player: after Player goes A,
        /// then null, then C, PreviousPlayer is A after the null, because the null write was
        /// dropped.
        /// </summary>
        public Player PreviousPlayer
        {
            get { return this._previousPlayer; }
            set
            {
                if (value != null)
                {
                    this._previousPlayer = value;
                }
            }
        }

		private Player _player;
		public Player Player
		{
			get { return _player; }
			set 
			{
                // Runs before the new value is stored, so PreviousPlayer gets the player being
                // replaced.
                this.PreviousPlayer = this._player;
				this._player = value;
                // Fires on every assignment, even when the value is unchanged, and also from
                // Reset.
                if (PlayerChanged != null)
                    PlayerChanged();
			}
		}

        public BallData()
        {
            // Reset calls Clear on this list, so the list must exist before Reset runs.
            this.Deflections = new List<Deflection>();
            this.Reset();
        }

        public void Init(BallFSM fsm)
        {
            fsm.InitData(this);
        }

        public override void Reset()
        {
            Direction = new Vector3D();
            Position = new Point3D();
            Speed = 0;
            VInit = new Vector3D();
            PInit = new Point3D();
            Time = 0;
            this.Deflections.Clear();
            // Goes through the setter, so PreviousPlayer keeps its old value and PlayerChanged
            // fires on each Reset.
            Player = null;
            this.OriginEvent = BallFSM.EventID.Placement;
            this.NumberBounce = 0;
            base.Reset();
        }

        /// <summary>
        /// Visitor pattern
        /// </summary>
        /// <param name="visitor"></param>
        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }
	    #endregion

        #region Events PlayerChanged
        public delegate void PlayerChangedEventHandler();
        public event PlayerChangedEventHandler PlayerChanged;
        #endregion //Events PlayerChanged




        #region Clonable

        public BallData Clone()
        {
            return this.Clone(new BallData());
        }

        public BallData Clone(BallData cloneData)
        {
            cloneData.Direction = this.Direction;
            cloneData.Position = this.Position;
            cloneData.Speed = this.Speed;
            cloneData.VInit = this.VInit;
            cloneData.PInit = this.PInit;
            cloneData.Time = this.Time;
            // The setter first moves the clone's own old Player into its PreviousPlayer and raises
            // the clone's PlayerChanged. The next line then overwrites PreviousPlayer, unless the
            // source's value is null, which the setter ignores.
            cloneData.Player = this.Player;
            cloneData.PreviousPlayer = this.PreviousPlayer;
            cloneData.OriginEvent = this.OriginEvent;
            cloneData.NumberBounce = this.NumberBounce;
            // Clearing first stops a reused target from keeping its old deflections.
            cloneData.Deflections.Clear();
            foreach (Deflection deflection in this.Deflections)
            {
                cloneData.Deflections.Add(new Deflection(deflection.direction, deflection.startTime));
            }
            base.Clone(cloneData);

            return cloneData;
        }
        #endregion //Clonable


        #region Send
        public void Send( BallFSM.EventID eventID, IEventArgument args )
        {
            // The int cast is what links BallFSM.EventID values to the base machine's ids.
            base.Send( (int)eventID, args );
        }

        public void SendPriority( BallFSM.EventID eventID, IEventArgument args )
        {
            base.SendPriority( (int)eventID, args );
        }
        #endregion //Send
    }
}
