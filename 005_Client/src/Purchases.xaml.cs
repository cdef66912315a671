using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// The table of the account's purchases (PagePurchase), over PurchasesView.
    /// </summary>
    public partial class Purchases : UserControl
    {
        public PurchasesView PurchasesView
        {
            get { return Resources["PurchasesViewDS"] as PurchasesView; }
        }

        public Purchases()
        {
            InitializeComponent();
        }
    }
}
