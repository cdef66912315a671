/*
 * Builds the standings tables for one league and season by grouping championship rows by division
 * into StandingItem controls, which are published in ListStandingItem in ascending division order.
 * Init sets the filters, starts the loading indicator and asks for the team dictionary. The team
 * callback stores the teams and runs UpdateDisplay, which also runs whenever CurrentLeague,
 * CurrentDivision or CurrentSeason is set. UpdateDisplay needs both the championship data and the
 * teams; it stops the loading indicator and then raises OnDisplayUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Server.Sql.Object;
using Client.Utils;
using Client.PageControls.Standing;


using System.Windows.Controls;

using Server.Sql.Filter;
using DataBaseLite;
using Server.Sql;

namespace Client.DataView
{
    public class StandingView : DataView
    {
        public delegate void CbSelectionChampionship(uint season);
        public delegate void CbCompleted();

        public ObservableCollection<UserControl> ListStandingItem { get; set; }
        public ObservableCollection<string> ListDivision { get; set; }
        private SqlDictionaryTeam _sqlDictionaryTeam = new SqlDictionaryTeam();
        /// <summary>
        /// Per-division tables keyed by division number; emptied and refilled with new StandingItem
        /// objects on every rebuild, so it only holds the latest result.
        /// </summary>
        private Dictionary<uint, StandingItem> m_listStandingItem = new Dictionary<uint, StandingItem>();

        public event CbCompleted OnDisplayUpdated;

        private TypeLeague _currentLeague;
        public TypeLeague CurrentLeague
        {
            get { return _currentLeague; }
            set { _currentLeague = value; UpdateDisplay(); }
        }

        private Int32 _currentDivision;
        public Int32 CurrentDivision
        {
            get { return _currentDivision; }
            set { _currentDivision = value; UpdateDisplay(); }
        }

        private UInt32 _currentSeason;
        public UInt32 CurrentSeason
        {
            get { return _currentSeason; }
            set { _currentSeason = value; UpdateDisplay(); }
        }
        
        public ObservableCollection<UInt32> _listSeason;
        public ObservableCollection<UInt32> ListSeason
        {
            get { return _listSeason; }
            set { _listSeason = value; RaisePropertyChanged("ListSeason"); }
        }

        StandingItem.AvailableSizes usedSize;
        /// <summary>
        /// Writes the backing fields rather than the properties, so setting the three filters does
        /// not rebuild the tables three times; the one rebuild comes from CallbackTeam. A division
        /// of -1 keeps every division.
        /// </summary>
        public void Init(Int32 division = -1, StandingItem.AvailableSizes size = StandingItem.AvailableSizes.Maximized)
        {
            _currentLeague = Identifier.Instance.TypeLeague;
            _currentDivision = division;
            _currentSeason = ChampionshipCommon.Instance.CurrentSeason;
            usedSize = size;
            LoadingManager.Instance.StartWaiting();
            ListSeason = ChampionshipCommon.Instance.ListSeason;
            // Raised once the combo has its seasons, so it shows the season whose standings are shown.
            RaisePropertyChanged("CurrentSeason");
            TeamCommon.Instance.GetDictionary(CallbackTeam);
        }

        public StandingView()
        {
            ListStandingItem = new ObservableCollection<UserControl>();
            ListDivision = new ObservableCollection<string>();
            // The team dictionary stays null until CallbackTeam stores it, and UpdateDisplay
            // returns early while it is null.
            _sqlDictionaryTeam = null;
        }

        CommonView _commonView = CommonView.Instance;
        public CommonView CommonView { get { return _commonView; } set { _commonView = value; } }

        private void UpdateDisplay()
        {
            SqlDictionaryChampionship dic_championship = ChampionshipCommon.Instance.GetChampionshipDictionary();

            // Without championship data there is nothing to build; the loading indicator is
            // stopped here only once teams have arrived, since otherwise the team callback runs
            // this method again later.
            if (dic_championship == null)
            {
                if (_sqlDictionaryTeam != null)
                    LoadingManager.Instance.StopWaiting();
                return;
            }
            if (_sqlDictionaryTeam == null)
                return;
            m_listStandingItem.Clear();
			foreach (SqlChampionship value in dic_championship.Data.Values)
			{
				// A negative division keeps all rows; with division 1, rows of divisions 0 and 2
				// are skipped.
				if ( (_currentDivision >= 0) && (_currentDivision != value.Division) )
					continue;
                if (value.League == _currentLeague && value.Season == _currentSeason)
                {
                    if (!m_listStandingItem.ContainsKey(value.Division.Value))
                        m_listStandingItem.Add(value.Division.Value, new StandingItem(usedSize));

                    // Each row is added with its team, looked up by IdTeam widened to the UInt64
                    // key of the team dictionary.
                    m_listStandingItem[value.Division.Value].Add(value, _sqlDictionaryTeam.Data[(UInt64)value.IdTeam.Value]);
                }
            }
            ListStandingItem.Clear();

            List<UInt32> keys = m_listStandingItem.Keys.ToList<UInt32>();
            // Dictionary key order is not defined, so the keys are sorted to show divisions in
            // ascending order.
            keys.Sort((x, y) => x.CompareTo(y));

            foreach (UInt32 key in keys)
            {
                StandingItem item = m_listStandingItem[key];
                // The division number is offset by 2 to get the TypeDivision value whose name is
                // shown; key 0 gives enum value 2.
                item.SetDivisionName(((TypeDivision)(key + 2)).ToString());
                ListStandingItem.Add(item);
            }

			LoadingManager.Instance.StopWaiting();

			if (OnDisplayUpdated != null)
			{
				OnDisplayUpdated();
			}
        }

        private void CallbackTeam(SqlDictionaryTeam sqlDictionaryTeam, Object param)
        {
            _sqlDictionaryTeam = sqlDictionaryTeam;
            UpdateDisplay();
        }
	}
}
