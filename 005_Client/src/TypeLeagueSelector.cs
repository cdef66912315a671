/*
 * A league picker that keeps its SelectedTypeLeague dependency property and the selection of its
 * TypeLeagueSelectorView resource in step both ways. A change to the dependency property is pushed
 * into the view by a static callback. A change in the view comes back through the view's
 * PropertyChanged event. The inequality check in that handler ends the round trip after one pass.
 */
namespace Client {
    using Client.DataView;
    using Client.Utils;
    using Server.Sql;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    
    
    public partial class TypeLeagueSelector : UserControl {
        /// <summary>
        /// The default is PRO, and the change callback runs only when the value really changes, so
        /// the default is never pushed to the view through it.
        /// </summary>
        public static readonly DependencyProperty SelectedTypeLeagueProperty = DependencyProperty.Register("SelectedTypeLeague", typeof(TypeLeague), typeof(TypeLeagueSelector), new PropertyMetadata(TypeLeague.PRO, OnSelectedTypeLeagueChanged));
        /// <summary>
        /// Retrieves the TypeLeagueSelectorView.
        /// </summary>
        public TypeLeagueSelectorView View {
            get {
                // The resource is looked up on every access; the result is null if it is missing
                // or of another type.
                return (this.Resources["TypeLeagueSelectorViewDS"] as TypeLeagueSelectorView);
            }
        }
        public TypeLeague SelectedTypeLeague {
            get {
                return (TypeLeague)GetValue(SelectedTypeLeagueProperty);
            }
            set {
                SetValue(SelectedTypeLeagueProperty, value);
            }
        }
        private static void OnSelectedTypeLeagueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            TypeLeagueSelector typeLeagueSelector = o as TypeLeagueSelector;
            if (typeLeagueSelector != null) {
                // Writing to the view raises its PropertyChanged event and reaches
                // View_PropertyChanged, which finds both values equal and stops.
                typeLeagueSelector.View.SelectedTypeLeague = (TypeLeague)e.NewValue;
            }
        }
        /// <summary>
        /// Constructor, used to initialise the control.
        /// </summary>
        public TypeLeagueSelector() {
            this.InitializeComponent();
            // This subscription comes after InitializeComponent because that call loads the
            // resource the View property reads.
            this.View.PropertyChanged += new PropertyChangedEventHandler(this.View_PropertyChanged);
        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Say the user picks HIGH_SCHOOL while the property is PRO: the property becomes
            // HIGH_SCHOOL, its callback writes HIGH_SCHOOL into the view, and the event this
            // raises finds equal values and sets nothing.
            if (e.PropertyName == "SelectedTypeLeague" && this.SelectedTypeLeague != this.View.SelectedTypeLeague) {
                this.SelectedTypeLeague = this.View.SelectedTypeLeague;
            }
        }
    }
}
