using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// A player leaders table (LeadersView), over PlayerLeaderView; the leader type is set last and
    /// starts the query. The first player's face and the header top the ranked players; a row opens
    /// the player's summary (PlayerLeaderView.SelectedIndex).
    /// </summary>
    public class PlayerLeader : UserControl
    {
        public PlayerLeaderView View { get; private set; }

        public PlayerLeader()
        {
            View = new PlayerLeaderView();
            DataContext = View;
            Image face = new Image { Width = 48, Height = 48, HorizontalAlignment = System.Windows.HorizontalAlignment.Left };
            face.SetBinding(Image.SourceProperty, new Binding("PlayerFace"));
            TextBlock header = new TextBlock();
            header.SetBinding(TextBlock.TextProperty, new Binding("Header.LocalizedValue"));
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Rank") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("PlayerProfile") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("TeamProfile") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Total") });
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Leaders.Data.Values"));
            grid.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedIndex") { Mode = BindingMode.TwoWay });
            StackPanel panel = new StackPanel();
            panel.Children.Add(face);
            panel.Children.Add(header);
            panel.Children.Add(grid);
            Content = panel;
        }

        public TypeMatch TypeMatch { get { return View.TypeMatch; } set { View.TypeMatch = value; } }
        public TypeLeague League { get { return View.League; } set { View.League = value; } }
        public ushort Season { get { return View.SelectedSeason; } set { View.SelectedSeason = value; } }
        public LocalizedString Header { get { return View.Header; } set { View.Header = value; } }
        public bool IsStatCountEnable { get { return View.IsCount; } set { View.IsCount = value; } }
        public TypeLeaderPlayer TypeLeaderPlayer { get { return View.TypeLeader; } set { View.TypeLeader = value; } }
    }
}
