/*
 * WPF user control code-behind whose constructor just loads the visual tree its XAML declares.
 */
namespace Client {

    public partial class tooltip_wizard_Explanation01 : System.Windows.Controls.UserControl {

        public tooltip_wizard_Explanation01() {
            InitializeComponent();
        }
    }
}
