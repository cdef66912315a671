/*
 * A match-type picker that keeps its SelectedTypeMatch dependency property and the selection of
 * its TypeMatchSelectorView resource in step both ways. A change to the dependency property
 * reaches the view through a static callback. A change in the view comes back through the view's
 * PropertyChanged event. The inequality check in that handler stops the two updates from calling
 * each other again.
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
    
    
    public partial class TypeMatchSelector : UserControl {
        /// <summary>
        /// The default is REGULAR_SEASON, and the callback runs only on a real change, so the view
        /// does not receive this default from here.
        /// </summary>
        public static readonly DependencyProperty SelectedTypeMatchProperty = DependencyProperty.Register("SelectedTypeMatch", typeof(TypeMatch), typeof(TypeMatchSelector), new PropertyMetadata(TypeMatch.REGULAR_SEASON, OnSelectedTypeMatchChanged));
        /// <summary>
        /// Retrieves the TypeMatchSelectorView.
        /// </summary>
        public TypeMatchSelectorView View {
            get {
                // The view is looked up in resources on every access; the result is null if it is
                // missing or of another type.
                return (this.Resources["TypeMatchSelectorViewDS"] as TypeMatchSelectorView);
            }
        }
        public TypeMatch SelectedTypeMatch {
            get {
                return (TypeMatch)GetValue(SelectedTypeMatchProperty);
            }
            set {
                SetValue(SelectedTypeMatchProperty, value);
            }
        }
        private static void OnSelectedTypeMatchChanged(DependencyObject o, DependencyPropertyChangedEventArgs e) {
            TypeMatchSelector typeMatchSelector = o as TypeMatchSelector;
            if (typeMatchSelector != null) {
                // Writing to the view raises its PropertyChanged event; View_PropertyChanged then
                // finds both values equal and sets nothing.
                typeMatchSelector.View.SelectedTypeMatch = (TypeMatch)e.NewValue;
            }
        }
        /// <summary>
        /// Constructor, used to initialise the control.
        /// </summary>
        public TypeMatchSelector() {
            this.InitializeComponent();
            // This subscription comes after InitializeComponent because that call loads the
            // resource the View property returns.
            this.View.PropertyChanged += new PropertyChangedEventHandler(this.View_PropertyChanged);
        }
        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The inequality test is what ends the loop: without it, setting the property would
            // push the value to the view, and the view's event would set the property again.
            if (e.PropertyName == "SelectedTypeMatch" && this.SelectedTypeMatch != this.View.SelectedTypeMatch) {
                this.SelectedTypeMatch = this.View.SelectedTypeMatch;
            }
        }
    }
}
