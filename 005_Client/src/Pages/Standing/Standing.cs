using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Standing
{
    /// <summary>
    /// The standings page (Page.xaml pageStanding), over StandingView: a season choice over one
    /// StandingItem per division. The standings come from ChampionshipCommon, loaded first when
    /// nothing has loaded them yet.
    /// </summary>
    public class Standing : FootUsPage
    {
        public StandingView View { get; private set; }

        public Standing()
        {
            View = new StandingView();
            DataContext = View;
            ComboBox seasons = new ComboBox { HorizontalAlignment = System.Windows.HorizontalAlignment.Left, MinWidth = 80 };
            seasons.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListSeason"));
            seasons.SetBinding(Selector.SelectedItemProperty, new Binding("CurrentSeason") { Mode = BindingMode.TwoWay });
            ItemsControl divisions = new ItemsControl();
            divisions.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ListStandingItem"));
            StackPanel panel = new StackPanel();
            panel.Children.Add(seasons);
            panel.Children.Add(divisions);
            Content = new ScrollViewer { Content = panel };
        }

        public override void Show()
        {
            if (ChampionshipCommon.Instance.GetChampionshipDictionary() == null)
                ChampionshipCommon.Instance.UpdateDictionary(error => View.Init());
            else
                View.Init();
            base.Show();
        }
    }
}
