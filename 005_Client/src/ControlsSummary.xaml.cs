/*
 * Exposes the user control's XAML-defined content through ControlContent, which stores it in a
 * dependency property registered on LocalizedControl rather than on this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Client.Utils;
using LocalizationLib;
using Server.Sql;
using Tool;
using Client.DataView;

namespace Client
{
    public partial class ControlsSummary : UserControl
    {

        public object ControlContent
        {
            get { return (object)GetValue(LocalizedControl.ControlContentProperty); }
            set { SetValue(LocalizedControl.ControlContentProperty, value); }
        }

        public ControlsSummary()
        {
            InitializeComponent();
            // This must follow InitializeComponent, because only then has the XAML content been
            // loaded into Content.
            SetValue(LocalizedControl.ControlContentProperty, this.Content);
        }
    }
}
