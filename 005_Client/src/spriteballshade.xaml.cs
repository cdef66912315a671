/*
 * WPF user control code-behind; its constructor only builds the content declared in its XAML
 * markup.
 */
namespace Client {

    public partial class SpriteBallShade : System.Windows.Controls.UserControl {

        public SpriteBallShade() {
            InitializeComponent();
        }
    }
}
