/*
 * Wraps a PlayerCaracView, declared as a resource in the control's XAML, behind three dependency
 * properties so that bindings set on the control reach the view. Each property's change callback
 * copies the new value straight onto the matching view property, and the view is looked up in
 * Resources on every access rather than kept in a field.
 */
using System.Windows;
using System.Windows.Controls;
using Server.Sql.Object;
namespace Client
{
    public partial class PlayerCarac : UserControl
    {
        public enum DisplayType
        {
            Letter,
            Numeric,
        }
        /// <summary>
        /// The defaults are a null player, "Arm" and Letter. WPF runs a change callback only when a
        /// value actually changes, so these defaults are never copied onto the view by the
        /// callbacks below.
        /// </summary>
        public static readonly DependencyProperty PlayerProperty = DependencyProperty.Register("Player", typeof(SqlPlayer), typeof(PlayerCarac), new PropertyMetadata((SqlPlayer)null, OnPlayerChanged));
        public static readonly DependencyProperty CaracteristicProperty = DependencyProperty.Register("Caracteristic", typeof(string), typeof(PlayerCarac), new PropertyMetadata("Arm", OnCaracteristicChanged));
        public static readonly DependencyProperty DisplayConstraintProperty = DependencyProperty.Register("DisplayConstraint", typeof(DisplayType), typeof(PlayerCarac), new PropertyMetadata(DisplayType.Letter, OnDisplayConstraintChanged));
        /// <summary>
        /// The as cast yields null if the resource key is absent or holds another type.
        /// </summary>
        public PlayerCaracView View { get { return Resources["PlayerCaracViewDataSource"] as PlayerCaracView; } }
        public SqlPlayer Player
        {
            get { return (SqlPlayer)GetValue(PlayerProperty); }
            set { SetValue(PlayerProperty, value); }
        }
        static void OnPlayerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlayerCarac objPlayerCarac = o as PlayerCarac;
            if (objPlayerCarac != null)
            {
                objPlayerCarac.View.Player = (SqlPlayer)e.NewValue;
            }
        }
        public string Caracteristic
        {
            get { return (string)GetValue(CaracteristicProperty); }
            set { SetValue(CaracteristicProperty, value); }
        }
        static void OnCaracteristicChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlayerCarac objPlayerCarac = o as PlayerCarac;
            if (objPlayerCarac != null)
            {
                objPlayerCarac.View.Caracteristic = (string)e.NewValue;
            }
        }
        public DisplayType DisplayConstraint
        {
            get { return (DisplayType)GetValue(DisplayConstraintProperty); }
            set { SetValue(DisplayConstraintProperty, value); }
        }
        static void OnDisplayConstraintChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlayerCarac objPlayerCarac = o as PlayerCarac;
            if (objPlayerCarac != null)
            {
                objPlayerCarac.View.DisplayConstraint = (DisplayType)e.NewValue;
            }
        }
        public PlayerCarac()
        {
            // Loads the XAML, including the resource that View reads, so change callbacks that
            // fire after construction find the view.
            this.InitializeComponent();
        }
    }
}
