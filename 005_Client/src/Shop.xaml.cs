using System.Linq;
using Client.Utils;
using Client.DataView;
using LocalizationLib;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// The shop page (Page.xaml pageShop), over ShopView: the cyans left, the options the
    /// character played can buy (BuyItem) and the packs (BuyPack), each at its price, each the
    /// purchase its Tag names and that the game reads once bought; a click buys through
    /// ShopView.Buy, which checks the cyans and asks for confirmation.
    /// </summary>
    public partial class Shop : FootUsPage
    {
        public ShopView View
        {
            get { return Resources["ShopViewDS"] as ShopView; }
        }

        public Shop()
        {
            InitializeComponent();
            // Each control buys the purchase its Tag names.
            foreach (BuyItem item in _items.Children.OfType<BuyItem>())
            {
                TypePurchase type = (TypePurchase)item.Tag;
                item.BuyClick += (sender, e) => Buy(type);
            }
            foreach (BuyPack pack in _packs.Children.OfType<BuyPack>())
            {
                TypePurchase type = (TypePurchase)pack.Tag;
                pack.BuyPackClick += (sender, e) => Buy(type);
            }
        }

        public override void Show()
        {
            View.UpdateMoney();
            foreach (BuyItem item in _items.Children.OfType<BuyItem>())
            {
                item.TextTitle = Localization.FormatString(View.GetPurchaseSummary((TypePurchase)item.Tag));
                item.View.Price = View.GetPurchasePrice((TypePurchase)item.Tag);
            }
            foreach (BuyPack pack in _packs.Children.OfType<BuyPack>())
            {
                pack.TextTitle = Localization.FormatString(View.GetPurchaseSummary((TypePurchase)pack.Tag));
                pack.TextBuyPack = View.GetPurchasePrice((TypePurchase)pack.Tag) + " µ";
            }
            base.Show();
        }

        /// <summary>
        /// The options are the character's: one must be played to buy them.
        /// </summary>
        private void Buy(TypePurchase type)
        {
            if (Identifier.Instance.IdManager == 0)
                ShowMessageBox("ASK_PLAYER_SELECTION", true);
            else
                View.Buy(Identifier.Instance.IdManager, type, this, View.UpdateMoney, Identifier.Instance.IdWorld);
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
