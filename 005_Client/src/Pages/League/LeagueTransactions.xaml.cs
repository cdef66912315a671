/*
 * Code-behind for the league transactions page, which sets up its transactions control once and
 * reloads its page on every show.
 */
using System.Windows;
using System.Windows.Controls;
using Client.DataView;

namespace Client.Pages.League
{
   public partial class LeagueTransactions : FootUsPage
   {
      public LeagueTransactions()
      {
         InitializeComponent();

         this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);

         // Initialized once, in the constructor; Show only refreshes the page.
         _transactions.Init( true );
      }

      public override void Show()
      {
         // The transactions page is refreshed before the base page is shown.
         _transactions.TransactionsView.UpdatePage();

         base.Show();
      }
   }
}
