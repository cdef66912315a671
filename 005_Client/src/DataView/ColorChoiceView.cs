using System.Collections.Generic;
using System.Linq;

namespace Client.DataView
{
    /// <summary>
    /// The named colours ColorChoice offers, and the one picked (the first until another is).
    /// </summary>
    public class ColorChoiceView : DataView
    {
        public List<string> Colors { get; private set; }

        private string _selectedColor;

        public string SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; RaisePropertyChanged("SelectedColor"); }
        }

        public ColorChoiceView()
        {
            Colors = typeof(System.Windows.Media.Colors).GetProperties().Select(color => color.Name).ToList();
            _selectedColor = Colors[0];
        }
    }
}
