/*
 * Runs the salaries page. Each Show resets the visual state, refreshes the player list through the
 * SalariesView resource and then plays the loaded state. Clicking a row opens that player's
 * summary. Buying money goes through the shop, after which the view's budget is refreshed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Client.Utils;
using Client.DataView;
using Server.Sql;

namespace Client.Pages.Budget
{
    public partial class Salaries : FootUsPage
    {
        #region Properties

        /// <summary>
        /// Null if the SalariesViewDS resource is missing or is not a SalariesView.
        /// </summary>
        public SalariesView View
        {
            get
            {
                return this.Resources["SalariesViewDS"] as SalariesView;
            }
        }

        #endregion

        #region Constructor

        public Salaries()
        {
            InitializeComponent();

            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public void Init(bool ShowAllTeam)
        {
           
        }


        #endregion

        #region Events

        public override void Show()
        {
            this.View.BuyMoney = new LocalizedString("PAGE_SALARIES_BUY_MONEY_SUMMARY", false);
            // Going to Normal first makes the later move to SalariesLoaded a real state change, so
            // its transition plays again on every Show.
            VisualStateManager.GoToState(this, "Normal", true);
            this.View.UpdatePlayerList();
            base.Show();
            VisualStateManager.GoToState(this, "SalariesLoaded", true);
        }

        private void OnSelectionChanged(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((sender as DataGrid).SelectedItem != null)
            {
                SalariesRow spr = (sender as DataGrid).SelectedItem as SalariesRow;
                if (spr != null && spr.Player != null)
                {
                    FootUsPage.CurrentPage.ShowPlayerSummary(spr.Player.Id, true);
                }

                (sender as DataGrid).SelectedItem = null;
            }
        }
        #endregion

        private void OnBuyMoney(object sender, RoutedEventArgs e)
        {
            // OnPurchaseMoneyCompleted is passed as the callback, so the budget is refreshed only
            // once the purchase completes. Money is the account's, bought for no character.
            ShopView.Instance.Buy(TypePurchase.eMoney, this, OnPurchaseMoneyCompleted);
        }
        private void OnPurchaseMoneyCompleted()
        {
            this.View.BuyBudget();
        }
    }
}
