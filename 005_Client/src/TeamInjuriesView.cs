/*
 * Data classes for the injury list. PlayerInjured holds one player's position, name, localized
 * injury, status and duration, and raises a change notification on each set. TeamInjuriesView
 * holds the team, its name and an observable list of injured players. Any change to that list sets
 * PlayersChanged, which the TeamInjuries control resets on selection.
 */
using System.Collections.ObjectModel;
using DataBaseLite.Handler;
using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql;
using Client.DataView;

namespace Client
{
    public class PlayerInjured : AbstractNotityPropertyChanged
    {
        /// <summary>
        /// Set only by the constructor and read through GetId, so a row's player id cannot change
        /// after the row is created.
        /// </summary>
        private ulong _idPlayer;
        private Player_Type _position;
        private string _name;
        private LocalizedString _injury;
        private LocalizedString _status;
        private float _duration;

        public Player_Type Position
        {
            get { return _position; }
            set
            {
                _position = value;
                RaisePropertyChanged("Position");
            }
        }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }
        public LocalizedString Injury
        {
            get { return _injury; }
            set
            {
                _injury = value;
                RaisePropertyChanged("Injury");
            }
        }
        public LocalizedString Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged("Status");
            }
        }
        public float Duration
        {
            get { return _duration; }
            set
            {
                _duration = value;
                RaisePropertyChanged("Duration");
            }
        }
        public ulong GetId()
        {
            return this._idPlayer;
        }
        public PlayerInjured(ulong idPlayer)
        {
            this._idPlayer = idPlayer;
        }
    }


    public class TeamInjuriesView : DataView.DataView
    {
        private string _teamName;
        private FullTeam _Team;

        /// <summary>
        /// Set by _CollectionChanged and cleared by the TeamInjuries control. It raises no property
        /// change, so bindings won't update from it.
        /// </summary>
        public bool PlayersChanged { get; set; }

        public string TeamName
        {
            get { return _teamName; }
            set
            {
                _teamName = value;
                RaisePropertyChanged("TeamName");
            }
        }

        /// <summary>
        /// Created once in the constructor behind a private setter, so the CollectionChanged
        /// subscription stays attached; fill or clear this instance rather than replacing it.
        /// </summary>
        public ObservableCollection<PlayerInjured> Players { get; private set; }
        public FullTeam Team
        {
            get { return _Team; }
            set
            {
                _Team = value;
                RaisePropertyChanged("Team");
            }
        }

        public TeamInjuriesView()
        {
            Players = new ObservableCollection<PlayerInjured>();
            Players.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_CollectionChanged);
        }

        private void _CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            PlayersChanged = true;
        }

        /// <summary>
        /// Only assigns Team; it does not rebuild Players or TeamName from the team.
        /// </summary>
        public void UpdateTeam(FullTeam team)
        {
            this.Team = team;
        }
    }
}
