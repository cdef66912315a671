/*
 * Backing data for the match-type picker: a localized label, a list of choices filled by Fill, and
 * the selected match type. Its setter raises a change notice so the owning selector can update.
 */
namespace Client {
    using Client.DataView;
    using Client.Utils;
    using Server.Sql;
    using System.Windows;

    /// <summary>
    /// Represents the main data of this tab.
    /// </summary>
    public class TypeMatchSelectorView : DataView.DataView {

        #region Properties

        /// <summary>
        /// The field is not initialized, so it holds the enum's default value until it is set.
        /// </summary>
        private TypeMatch _SelectedTypeMatch;
        public LocalizedString Label {
            get;
            private set;
        }
        public ParameterLocalizedList<TypeMatch> TypeMatchList {
            get;
            private set;
        }

        public TypeMatch SelectedTypeMatch {
            get {
                return _SelectedTypeMatch;
            }
            set {
                _SelectedTypeMatch = value;
                // Every assignment raises the event, even with the same value; the selector's
                // inequality check keeps this from looping.
                RaisePropertyChanged("SelectedTypeMatch");
            }
        }

        #endregion //Properties

        public TypeMatchSelectorView() {

            Label = new LocalizedString("SELECT_SEASON_TYPE");
            TypeMatchList = new ParameterLocalizedList<TypeMatch>();
            // The choices come from Fill rather than being added one by one.
            TypeMatchList.Fill();
        }
    }
}
