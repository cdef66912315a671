/*
 * Shows the teams of the PRO league in a combo box and reports the chosen team through a callback.
 * The constructor and each Init call ask TeamCommon for the team dictionary. CallbackTeam fills
 * the bound view's list from that dictionary. On the first answer after Init, it also preselects a
 * default team. Choosing a team in the combo passes the matching list entry to the callback given
 * to Init.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Collections.ObjectModel;
using Client.Utils;
using Client.DataView;
using Server.Sql;
using Server.Sql.Object;

namespace Client {
    public partial class TeamSelector : UserControl {

        public delegate void TeamSelected(SqlTeam team);

        private TeamSelected        _callBack;
        /// <summary>
        /// Null until a dictionary arrives; Init sets it back to null so that the next answer
        /// preselects the default team again.
        /// </summary>
        private SqlDictionaryTeam   _currentDictionary = null;

        /// <summary>
        /// Team to preselect; 0 means use the identified user's team instead.
        /// </summary>
        private uint IDTeamDefault;

        public TeamSelector() {
            InitializeComponent();

            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);

            object v = this.Resources["TeamSelectorViewDS"];

            TeamCommon.Instance.GetDictionary(CallbackTeam, TypeLeague.PRO);
        }

        public void Init( TeamSelected callback ) {
            Init(callback, 0);
        }

        public void Init( TeamSelected callback, uint IDTeam ) {

            IDTeamDefault = IDTeam;
            _currentDictionary = null;
            _callBack = callback;

            TeamCommon.Instance.GetDictionary(CallbackTeam, TypeLeague.PRO);
        }

        public TeamSelectorView DataView {
            get {
                return this.Resources["TeamSelectorViewDS"] as TeamSelectorView;
            }
        }

        private void ComboLeague_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (DataView.ListTeam != null) {
                DataView.ListTeam.Clear();
            }

            TypeLeague league = TypeLeague.PRO;
            TeamCommon.Instance.GetDictionary( CallbackTeam, league);
        }

        private void CallbackTeam(SqlDictionaryTeam sqlDictionaryTeam, object param) {

            ObservableCollection<SqlTeam> listTeam = new ObservableCollection<SqlTeam>();
            foreach (SqlTeam sqlTeam in sqlDictionaryTeam.Data.Values) {
                listTeam.Add(sqlTeam);
            }
            DataView.ListTeam = listTeam;

            if (_currentDictionary == null && Identifier.Instance.TypeLeague == TypeLeague.PRO) {
                // Example: Init(cb, 0) with an Identifier IdTeam of 7 selects Data[7], while
                // Init(cb, 12) selects Data[12].
                DataView.SelectedTeam = sqlDictionaryTeam.Data[IDTeamDefault != 0 ? IDTeamDefault : Identifier.Instance.IdTeam];
            }

            _currentDictionary = sqlDictionaryTeam;
        }


        private void ComboTeam_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (DataView.ListTeam != null && ComboTeam.SelectedIndex != -1) {
                // SelectedIndex is used as a position in ListTeam, so the combo items must stay in
                // the list's order; -1, meaning nothing is selected, is skipped.
                SqlTeam team = DataView.ListTeam[ComboTeam.SelectedIndex];
                _callBack(team);
            }
        }
    }
}
