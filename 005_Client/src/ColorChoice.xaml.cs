using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client
{
    /// <summary>
    /// A team colour picker (TeamCreation, PopupModifyProfile).
    /// </summary>
    public class ColorChoice : UserControl
    {
        private readonly ListBox _colors = new ListBox();

        public ColorChoice()
        {
            foreach (System.Reflection.PropertyInfo color in typeof(System.Windows.Media.Colors).GetProperties())
                _colors.Items.Add(color.Name);
            _colors.SelectedIndex = 0;
            Content = _colors;
        }

        public System.Windows.Media.Color GetColor()
        {
            return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString((string)_colors.SelectedItem);
        }
    }
}
