using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;

namespace Client.PageControls.Tutorial
{
    /// <summary>
    /// The tutorial bubbles: Init reads /Tutorials.xml (Tutorial elements, each with a Key,
    /// the page type name or "resource.step", and the localization key of its text) and places
    /// the bubble in the page's controls; Show(key) shows the bubble of that key, or hides it
    /// when the key has none.
    /// </summary>
    public class TutorialItem
    {
        private static TutorialItem _instance;
        public static TutorialItem Instance
        {
            get { return _instance ?? (_instance = new TutorialItem()); }
        }

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
        private readonly TextBlock _bubble = new TextBlock { Background = Brushes.LightYellow, Padding = new Thickness(8), TextWrapping = TextWrapping.Wrap, MaxWidth = 300, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Bottom, Visibility = Visibility.Collapsed };

        public void Init(UIElementCollection controls, Stream tutorials)
        {
            foreach (XElement tutorial in XDocument.Load(tutorials).Root.Elements("Tutorial"))
                _texts[(string)tutorial.Attribute("Key")] = (string)tutorial.Attribute("Text");
            controls.Add(_bubble);
        }

        public void Show(string key)
        {
            string text;
            if (key != null && _texts.TryGetValue(key, out text))
            {
                _bubble.Text = LocalizationLib.Localization.FormatString(text);
                _bubble.Visibility = Visibility.Visible;
            }
            else
            {
                _bubble.Visibility = Visibility.Collapsed;
            }
        }
    }
}
