using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Server.Sql.Object;

namespace Client.Pages.DepthChart
{
    /// <summary>
    /// One position of the depth chart: its players in order, with buttons to move the chosen
    /// one up or down or take him off, and the other players who may be added. Choosing a player
    /// shows him; the order changes go to the page, which saves them.
    /// </summary>
    public partial class DepthChartItem : UserControl
    {
        public enum ActionOrder { Add, Remove, MoveUp, MoveDown }

        public delegate void UpdateOrderHandler(ActionOrder actionOrder, uint idPlayerType, SqlPlayer sqlPlayer);
        public delegate void UpdatePlayerHandler(SqlPlayer sqlPlayer);

        private UpdateOrderHandler _updateOrder;
        private UpdatePlayerHandler _updatePlayer;
        private uint _idPlayerType;

        public DepthChartItem()
        {
            InitializeComponent();
        }

        /// <summary>Another team's chart is only shown: its order cannot be changed.</summary>
        public void Init(UpdateOrderHandler updateOrder, UpdatePlayerHandler updatePlayer, bool showAllTeam)
        {
            _updateOrder = updateOrder;
            _updatePlayer = updatePlayer;
            _buttons.Visibility = showAllTeam ? Visibility.Collapsed : Visibility.Visible;
            _available.Visibility = _buttons.Visibility;
        }

        public void SetJobList(uint idPlayerType, List<SqlPlayer> players)
        {
            _idPlayerType = idPlayerType;
            _jobList.ItemsSource = players;
        }

        public void SetAvailableList(List<SqlPlayer> players)
        {
            _available.ItemsSource = players;
        }

        public void SetVisible(bool visible)
        {
            Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        private void Order(ActionOrder action, SqlPlayer player)
        {
            if (player != null && _updateOrder != null)
                _updateOrder(action, _idPlayerType, player);
        }

        private void ShowPlayer(SqlPlayer player)
        {
            if (player != null && _updatePlayer != null)
                _updatePlayer(player);
        }

        private void OnJobListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowPlayer(_jobList.SelectedItem as SqlPlayer);
        }

        private void OnAvailableSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShowPlayer(_available.SelectedItem as SqlPlayer);
        }

        private void OnAddClick(object sender, RoutedEventArgs e)
        {
            Order(ActionOrder.Add, _available.SelectedItem as SqlPlayer);
        }

        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            Order(ActionOrder.Remove, _jobList.SelectedItem as SqlPlayer);
        }

        private void OnMoveUpClick(object sender, RoutedEventArgs e)
        {
            Order(ActionOrder.MoveUp, _jobList.SelectedItem as SqlPlayer);
        }

        private void OnMoveDownClick(object sender, RoutedEventArgs e)
        {
            Order(ActionOrder.MoveDown, _jobList.SelectedItem as SqlPlayer);
        }
    }
}
