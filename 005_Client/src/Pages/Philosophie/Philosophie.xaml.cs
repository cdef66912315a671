using System;
using System.Globalization;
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
    public partial class Philosophie : FootUsPage
    {
        public PhilosophieView View
        {
            get { return Resources["PhilosophieViewDS"] as PhilosophieView; }
        }

        public Philosophie()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        public override void Show()
        {
            View.Init();
            base.Show();
        }
    }

    /// <summary>
    /// Shows one member of the item, field or property, localized.
    /// </summary>
    public class MemberText : IValueConverter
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
}
