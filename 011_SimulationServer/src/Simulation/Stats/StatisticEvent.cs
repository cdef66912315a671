using System.Collections.Generic;
using System.ComponentModel;

namespace SimulationServer.Simulation.Stats
{
    /// <summary>
    /// One statistical event of a game, for a player or, when built from a team index, for a team
    /// (PlayerID 0). It is opened when it begins and closed once: Close ends it as a success,
    /// DefaultClose as a failure, and a closed event stays as it is. Closing raises
    /// PropertyChanged("IsClosed").
    /// </summary>
    public abstract class StatisticEvent : IStatFormater, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public long PlayerID { get; protected set; }
        public int TeamIndex { get; private set; }
        public uint StartSecond { get; private set; }
        public bool IsSuccessFull { get; protected set; }

        private bool _isClosed;
        public bool IsClosed
        {
            get { return _isClosed; }
            private set
            {
                if (_isClosed != value)
                {
                    _isClosed = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("IsClosed"));
                }
            }
        }

        protected StatisticEvent(Player player, uint startSecond)
            : this(player.TeamIndex, startSecond)
        {
            PlayerID = (long)player.Id;
        }

        protected StatisticEvent(int teamIndex, uint startSecond)
        {
            TeamIndex = teamIndex;
            StartSecond = startSecond;
        }

        public virtual void Close()
        {
            if (IsClosed)
                return;
            IsSuccessFull = true;
            IsClosed = true;
        }

        public virtual void DefaultClose()
        {
            if (IsClosed)
                return;
            IsSuccessFull = false;
            IsClosed = true;
        }

        /// <summary>
        /// The rows this event stores; none unless the event type says otherwise.
        /// </summary>
        public virtual List<PlayerStat> FormatForDB()
        {
            return new List<PlayerStat>();
        }
    }
}
