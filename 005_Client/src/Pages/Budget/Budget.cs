using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Budget
{
    /// <summary>
    /// The budget page (Page.xaml pageBudget): BudgetView computes the budget on show.
    /// </summary>
    public class Budget : FootUsPage
    {
        public BudgetView View { get; private set; }

        public Budget()
        {
            View = new BudgetView();
            DataContext = View;
            Content = new Grid();
        }

        public override void Show()
        {
            View.Update(null);
            base.Show();
        }
    }
}
