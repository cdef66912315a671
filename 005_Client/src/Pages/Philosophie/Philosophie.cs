using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Philosophie
{
    /// <summary>
    /// The team philosophy page (Page.xaml pagePhilosophie), over PhilosophieView: the GM, HC and
    /// assistant choices for offense and for defense (each choice loads the next tier, and a full
    /// chain is saved to the team), then the formations of the side the check box picks.
    /// </summary>
    public class Philosophie : FootUsPage
    {
        public PhilosophieView View { get; private set; }

        public Philosophie()
        {
            View = new PhilosophieView();
            DataContext = View;
            StackPanel panel = new StackPanel();
            panel.Children.Add(Label("PhilosophyLabel.LocalizedValue"));
            panel.Children.Add(Tiers("GMBonusList", "GmBonusSelected", "HCBonusList", "HCBonusSelected", "AssitantBonusList", "AssitantBonusSelected"));
            panel.Children.Add(Tiers("GMBonusDefList", "GmBonusDefSelected", "HCBonusDefList", "HCBonusDefSelected", "AssitantDefBonusList", "AssitantBonusDefSelected"));
            CheckBox offense = new CheckBox { Content = "MENU_OFFENSE" };
            offense.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsOffense") { Mode = BindingMode.TwoWay });
            panel.Children.Add(offense);
            panel.Children.Add(Label("FormationPhiLabel.LocalizedValue"));
            ListBox formations = new ListBox { ItemTemplate = MemberTemplate("Name") };
            formations.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("FormationList"));
            panel.Children.Add(formations);
            Content = panel;
        }

        private static TextBlock Label(string path)
        {
            TextBlock text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(path));
            return text;
        }

        private static StackPanel Tiers(params string[] paths)
        {
            StackPanel row = new StackPanel { Orientation = Orientation.Horizontal };
            for (int i = 0; i < paths.Length; i += 2)
            {
                ComboBox combo = new ComboBox { MinWidth = 150, ItemTemplate = MemberTemplate("Constant") };
                combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(paths[i]));
                combo.SetBinding(Selector.SelectedItemProperty, new Binding(paths[i + 1]) { Mode = BindingMode.TwoWay });
                combo.SetBinding(IsEnabledProperty, new Binding("IsPhilosophyEditable"));
                row.Children.Add(combo);
            }
            return row;
        }

        /// <summary>
        /// Shows one member of the item, field or property, localized: the bonus rows hold their
        /// text id in Constant, the formations their name in Name.
        /// </summary>
        private static DataTemplate MemberTemplate(string member)
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding { Converter = new MemberText(), ConverterParameter = member });
            return new DataTemplate { VisualTree = text };
        }

        private class MemberText : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null)
                    return string.Empty;
                string name = (string)parameter;
                var property = value.GetType().GetProperty(name);
                var field = value.GetType().GetField(name);
                object member = property != null ? property.GetValue(value, null) : field != null ? field.GetValue(value) : null;
                return member == null ? string.Empty : new LocalizedString(member.ToString(), false).LocalizedValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }
    }
}
