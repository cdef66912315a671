/*
 * Backing data for the league picker: a localized label, the list of league choices and the
 * selected league. The view also follows the shared Identifier instance. Each time that instance
 * reports a TypeLeague change to a defined league, the selection moves to it. That raises
 * SelectedTypeLeague, which lets the owning selector update its dependency property.
 */
namespace Client {
    using Client.DataView;
    using Client.Utils;
    using Server.Sql;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Represents the main data of this tab.
    /// </summary>
    public class TypeLeagueSelectorView : DataView.DataView {

        #region Properties

        public LocalizedString Label {
            get;
            private set;
        }
        public ParameterLocalizedList<TypeLeague> TypeLeagueList {
            get;
            private set;
        }

        public TypeLeague SelectedTypeLeague {
            get {
                return _SelectedTypeLeague;
            }
            set {
                // There is no equality check, so every assignment raises the event, even with an
                // unchanged value.
                _SelectedTypeLeague = value;
                RaisePropertyChanged("SelectedTypeLeague");
            }
        }
        /// <summary>
        /// This starts at PRO, the same value as the selector's dependency property default, so the
        /// two agree before any change.
        /// </summary>
        private TypeLeague _SelectedTypeLeague = TypeLeague.PRO;

        #endregion //Properties

        public TypeLeagueSelectorView() {

            this.Label = new LocalizedString("SELECT_LEAGUE");
            this.TypeLeagueList = new ParameterLocalizedList<TypeLeague>();
            this.TypeLeagueList.Add(new ParameterLocalized(TypeLeague.PRO));
            this.TypeLeagueList.Add(new ParameterLocalized(TypeLeague.PRO));
            this.TypeLeagueList.Add(new ParameterLocalized(TypeLeague.HIGH_SCHOOL));
            // Subscribing to the shared instance ties each view to it, so every view that is
            // created follows the identifier's league changes.
            Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(this.Instance_PropertyChanged);
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Undefined is ignored, so the current selection stays as it is while the identifier
            // has no league set.
            if (e.PropertyName == "TypeLeague" && Identifier.Instance.TypeLeague != TypeLeague.Undefined) {
                this.SelectedTypeLeague = Identifier.Instance.TypeLeague;
            }
        }
    }
}
