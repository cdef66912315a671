/*
 * A page listing the user's purchases, reloaded from the purchases table's view each time the page
 * is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace Client.Pages
{
    public partial class PagePurchase : FootUsPage
    {
        // Constructors.
        public PagePurchase()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        // Methods.
        public override void Show()
        {
            // The purchases are reloaded on every Show, so the list reflects the current state
            // rather than the state at construction.
            purchasesTable.PurchasesView.LoadPurchases();
            base.Show();
        }
    }
}
