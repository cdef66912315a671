/*
 * Holds one roster player's display state for a list row: the player and his colour brush, his
 * contract and group texts, his injury, suspension and transfer rows, and the job and favourite
 * choices with their selections. Setting Player also signals Pastille, since the brush is read
 * from the player. StatusString picks one localization key by precedence. Only Player, JobChoice,
 * JobSelected and FavoriteSelected raise change notifications, so changes to the other properties
 * after binding go unannounced.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// One player row of the roster lists (RosterView): the player, his group and contract, his
    /// injury, suspension and transfer state, and the jobs and favourite positions he may take.
    /// </summary>
    public class RosterRow : AbstractNotityPropertyChanged
    {
        private SqlPlayerJoin _player;
        private SqlInfoPlayerOrder _jobSelected;
        private SqlInfoPlayerOrder _favoriteSelected;
        private ObservableCollection<SqlInfoPlayerOrder> _jobChoice;

        public RosterView Roster { get; private set; }
        public List<SqlTransfert> Offers { get; private set; }

        public RosterRow(RosterView roster, List<SqlTransfert> offers)
        {
            Roster = roster;
            Offers = offers;
        }

        public SqlPlayerJoin Player
        {
            get { return _player; }
            // Pastille has no setter of its own, so it is announced here; without it a bound brush
            // would keep the previous player's colour.
            set { _player = value; RaisePropertyChanged("Player"); RaisePropertyChanged("Pastille"); }
        }

        public Brush Pastille
        {
            // Null when there is no player, and also when the player's Pastille is not a Brush,
            // since the cast uses as.
            get { return _player == null ? null : _player.Pastille as Brush; }
        }

        public LocalizedString Group { get; set; }
        public string EndContract { get; set; }
        public string AnnualSalary { get; set; }
        public uint? salary { get; set; }
        public SqlTransfert Proposition { get; set; }
        public SqlPlayerInjury Injury { get; set; }
        public SqlPlayerSuspension Suspension { get; set; }
        public bool CanSwitchGroup { get; set; }
        public bool HasContract { get; set; }
        public int Total { get; set; }

        /// <summary>
        /// The roster's status column: suspended, injured, offered for transfer, or available.
        /// </summary>
        public string StatusString
        {
            get
            {
                // The first non-null row wins: a player both suspended and on offer shows the
                // suspended key, and with none of the three he shows as available.
                string id = Suspension != null ? InjuryAction.Action.SUSPENDED.ToString()
                    : Injury != null ? PlayerStatus.Status.IsInjured.ToString()
                    : Proposition != null ? PlayerStatus.Status.IsInTransfert.ToString()
                    : PlayerStatus.Status.IsAvailable.ToString();
                return new LocalizedString(id, false).LocalizedValue;
            }
        }

        public ObservableCollection<SqlInfoPlayerOrder> JobChoice
        {
            get { return _jobChoice; }
            set { _jobChoice = value; RaisePropertyChanged("JobChoice"); }
        }

        public SqlInfoPlayerOrder JobSelected
        {
            get { return _jobSelected; }
            set { _jobSelected = value; RaisePropertyChanged("JobSelected"); }
        }

        /// <summary>
        /// Unlike JobChoice, this list raises no change, so replacing it after binding is not
        /// shown.
        /// </summary>
        public ObservableCollection<SqlInfoPlayerOrder> FavoriteChoice { get; set; }

        public SqlInfoPlayerOrder FavoriteSelected
        {
            get { return _favoriteSelected; }
            set { _favoriteSelected = value; RaisePropertyChanged("FavoriteSelected"); }
        }
    }
}
