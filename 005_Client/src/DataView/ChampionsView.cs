/*
 * Bindable view model for a champions page. Setting the selected season, league or transaction
 * list raises PropertyChanged with that property's name. CommonView points at the shared
 * CommonView instance, and UpdatePage copies the current league from Identifier.
 */
using System.Collections.ObjectModel;
using Server.Sql;
using Server.Sql.Object;


namespace Client.DataView
{
    public class ChampionsView : DataView
    {

        /// <summary>
        /// Starts at 0, not null, so a season value exists before any selection.
        /// </summary>
        private uint? _selectedSeason = 0;
        public uint? SelectedSeason
        {
            get { return _selectedSeason; }
            set { _selectedSeason = value; RaisePropertyChanged("SelectedSeason"); }
        }
        private ObservableCollection<TransactionRow> _transactionList;

        private CommonView _commonView = CommonView.Instance;
        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        /// <summary>
        /// Defaults to PRO until UpdatePage is called.
        /// </summary>
        private TypeLeague _SelectedLeague = TypeLeague.PRO;
        public TypeLeague SelectedLeague
        {
            get { return this._SelectedLeague; }
            set 
            {
                this._SelectedLeague = value;
                RaisePropertyChanged("SelectedLeague");
               
            }
        }

        public ObservableCollection<TransactionRow> TransactionList
        {
            get { return _transactionList; }
            set { _transactionList = value; RaisePropertyChanged("TransactionList"); }
        }

        public ChampionsView()
		{}

        /// <summary>
        /// Goes through the setter, so bindings on SelectedLeague are notified.
        /// </summary>
        public void UpdatePage()
        {
            SelectedLeague = Utils.Identifier.Instance.TypeLeague;
            
        }
    }
}
