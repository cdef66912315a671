using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;
using Client.DataView;

namespace Client
{
    /// <summary>
    /// The shop page (Page.xaml pageShop), over ShopView.
    /// </summary>
    public class Shop : FootUsPage
    {
        public ShopView View { get; private set; }

        public Shop()
        {
            View = ShopView.Instance;
            DataContext = View;
        }

        public override void Show()
        {
            View.UpdateMoney();
            base.Show();
        }

        /// <summary>
        /// Leaves the shop when it is the page shown.
        /// </summary>
        public void HideShop()
        {
            if (CurrentPage == this)
                Hide();
        }
    }
}
