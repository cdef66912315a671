using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using Client.Utils;
using Client.Utils.Abstract;
using Client.DataView;
using LocalizationLib;
using Server.Sql;

namespace Client
{
    /// <summary>
    /// The shop page (Page.xaml pageShop), over ShopView: the cyans left, the options the
    /// character played can buy (BuyItem) and the packs (BuyPack), each at its price; a click
    /// buys through ShopView.Buy, which checks the cyans and asks for confirmation.
    /// </summary>
    public class Shop : FootUsPage
    {
        private static readonly TypePurchase[] ItemTypes =
        {
            TypePurchase.eGamePlan, TypePurchase.ePlayBook, TypePurchase.eTraining, TypePurchase.eScouts,
            TypePurchase.eRoster, TypePurchase.eRosterCarac, TypePurchase.eInjuries, TypePurchase.eAffinity,
            TypePurchase.eTeamAffinity, TypePurchase.eTrainingBoost, TypePurchase.eTrainingAuto, TypePurchase.eInfoLeague
        };

        private static readonly TypePurchase[] PackTypes =
        {
            TypePurchase.ePackAboLiguePro, TypePurchase.eAboLigueUni, TypePurchase.ePackTactic,
            TypePurchase.ePackEvolution, TypePurchase.ePackTitular
        };

        private readonly Dictionary<TypePurchase, BuyItem> _items = new Dictionary<TypePurchase, BuyItem>();
        private readonly Dictionary<TypePurchase, BuyPack> _packs = new Dictionary<TypePurchase, BuyPack>();

        public ShopView View { get; private set; }

        public Shop()
        {
            View = ShopView.Instance;
            DataContext = View;

            TextBlock money = new TextBlock();
            money.SetBinding(TextBlock.TextProperty, new Binding("MoneyLeft.LocalizedValue"));
            WrapPanel items = new WrapPanel();
            foreach (TypePurchase type in ItemTypes)
            {
                TypePurchase bought = type;
                BuyItem item = new BuyItem();
                item.BuyClick += (sender, e) => Buy(bought);
                _items.Add(type, item);
                items.Children.Add(item);
            }
            WrapPanel packs = new WrapPanel();
            foreach (TypePurchase type in PackTypes)
            {
                TypePurchase bought = type;
                BuyPack pack = new BuyPack();
                pack.BuyPackClick += (sender, e) => Buy(bought);
                _packs.Add(type, pack);
                packs.Children.Add(pack);
            }
            StackPanel panel = new StackPanel();
            panel.Children.Add(money);
            panel.Children.Add(items);
            panel.Children.Add(packs);
            Content = new ScrollViewer { Content = panel };
        }

        public override void Show()
        {
            View.UpdateMoney();
            foreach (KeyValuePair<TypePurchase, BuyItem> item in _items)
            {
                item.Value.TextTitle = Localization.FormatString(View.GetPurchaseSummary(item.Key));
                item.Value.View.Price = View.GetPurchasePrice(item.Key);
            }
            foreach (KeyValuePair<TypePurchase, BuyPack> pack in _packs)
            {
                pack.Value.TextTitle = Localization.FormatString(View.GetPurchaseSummary(pack.Key));
                pack.Value.TextBuyPack = View.GetPurchasePrice(pack.Key) + " µ";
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
