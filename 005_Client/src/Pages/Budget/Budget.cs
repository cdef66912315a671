using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Budget
{
    /// <summary>
    /// The budget page (Page.xaml pageBudget): BudgetView computes the budget on show; the page
    /// shows the available cash, red when the budget is not positive, over the earnings and the
    /// spendings rows.
    /// </summary>
    public class Budget : FootUsPage
    {
        public BudgetView View { get; private set; }

        private readonly TextBlock _cash = new TextBlock();

        public Budget()
        {
            View = new BudgetView();
            DataContext = View;
            _cash.SetBinding(TextBlock.TextProperty, new Binding("StringAvailableCash.LocalizedValue"));
            StackPanel panel = new StackPanel();
            panel.Children.Add(_cash);
            panel.Children.Add(Rows("EarningsRows"));
            panel.Children.Add(Rows("SpendingsRows"));
            Content = panel;
        }

        private static DataGrid Rows(string path)
        {
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, HeadersVisibility = DataGridHeadersVisibility.None };
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("Title.LocalizedValue") });
            grid.Columns.Add(new DataGridTextColumn { Binding = new Binding("StringValue") });
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));
            return grid;
        }

        public override void Show()
        {
            View.Update(positive => _cash.Foreground = positive ? Brushes.Black : Brushes.Red);
            base.Show();
        }
    }
}
