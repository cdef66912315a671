using System.Windows.Media;
using Client.DataView;

namespace Client.Pages.Budget
{
    /// <summary>
    /// The budget page (Page.xaml pageBudget): BudgetView computes the budget on show; the page
    /// shows the available cash, red when the budget is not positive, over the earnings and the
    /// spendings rows.
    /// </summary>
    public partial class Budget : FootUsPage
    {
        public BudgetView View { get { return this.Resources["BudgetViewDS"] as BudgetView; } }

        public Budget()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            View.Update(positive => _cash.Foreground = positive ? Brushes.Black : Brushes.Red);
            base.Show();
        }
    }
}
