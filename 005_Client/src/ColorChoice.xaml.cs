/*
 * Wraps ColorChoiceView's colour names for binding and turns the picked name into a Color.
 */
using System.Windows.Controls;
using Client.DataView;

namespace Client
{
    /// <summary>
    /// A team colour picker (TeamCreation, PopupModifyProfile).
    /// </summary>
    public partial class ColorChoice : UserControl
    {
        public ColorChoiceView View
        {
            get { return Resources["ColorChoiceViewDS"] as ColorChoiceView; }
        }

        public ColorChoice()
        {
            InitializeComponent();
        }

        public System.Windows.Media.Color GetColor()
        {
            // The name is parsed by ColorConverter, for example "Red" gives that colour;
            // SelectedColor starts at the first name.
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(View.SelectedColor);
        }
    }
}
