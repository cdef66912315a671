/*
 * Keeps the teams a selector lists and the team picked, and each setter raises a property change
 * so bound controls refresh.
 */
using System.Collections.ObjectModel;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of TeamSelector: the teams listed and the one chosen.
    /// </summary>
    public class TeamSelectorView : DataView
    {
        private ObservableCollection<SqlTeam> _listTeam;
        private SqlTeam _selectedTeam;

        public ObservableCollection<SqlTeam> ListTeam
        {
            get { return _listTeam; }
            // Assigning a new collection raises ListTeam; items added or removed later are
            // reported by the ObservableCollection itself.
            set { _listTeam = value; RaisePropertyChanged("ListTeam"); }
        }

        public SqlTeam SelectedTeam
        {
            get { return _selectedTeam; }
            set { _selectedTeam = value; RaisePropertyChanged("SelectedTeam"); }
        }
    }
}
