/*
 * A WPF user control for one statistics line that copies its two dependency properties, IsMain and
 * LineContent, into a StatGeneralLineView object kept in the control's resources. Each property's
 * change callback calls the matching CLR setter, so values set by binding or style reach the view
 * the same way as direct assignments. Setting IsMain also switches the visual state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.DataView;
using Client.Utils;

namespace Client
{
    public partial class StatGeneralLine : UserControl
    {
        public StatGeneralLineView View
        {
            // The as cast yields null if the resource under this key is missing or holds another
            // type.
            get { return Resources["StatGeneralLineViewDS"] as StatGeneralLineView; } 
        }

        public bool IsMain
        {
            get { return (bool)GetValue(IsMainProperty); }
            set
            {
                // SetValue with an unchanged value raises no change callback, so the round trip
                // through OnIsMainChanged ends here instead of looping.
                SetValue(IsMainProperty, value);
                View.IsMain = value;
                if (View.IsMain)
                    VisualStateManager.GoToState(this, "Main", true);
                else
                    VisualStateManager.GoToState(this, "Secondary", true);
            }
        }
        /// <summary>
        /// The default is true, which means Main.
        /// </summary>
        public static readonly DependencyProperty IsMainProperty =
            DependencyProperty.Register("IsMain", typeof(bool), typeof(StatGeneralLine), new PropertyMetadata(true, OnIsMainChanged));

        private static void OnIsMainChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            StatGeneralLine control = o as StatGeneralLine;
            if (control != null)
                control.IsMain = (bool)e.NewValue;
        }

        public PropertieDescriptorLocalized LineContent
        {
            get { return (PropertieDescriptorLocalized)GetValue(LineContentProperty); }
            set
            {
                SetValue(LineContentProperty, value);
                View.LineContent = value;
            }
        }
        public static readonly DependencyProperty LineContentProperty =
            DependencyProperty.Register("LineContent", typeof(PropertieDescriptorLocalized), typeof(StatGeneralLine), new PropertyMetadata(null, OnLineContentChanged));

        private static void OnLineContentChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            StatGeneralLine control = o as StatGeneralLine;
            if (control != null)
                control.LineContent = (PropertieDescriptorLocalized)e.NewValue;
        }

        public StatGeneralLine()
        {
            InitializeComponent();
        }
    }
}
