/*
 * Code-behind for the short-list page: it shows the ShortListView resource, handles row clicks and
 * player picks, and sells extra short-list slots through the shop. Purchase state is read by a
 * check request whose answer comes back through the GotPurchase event; the handler is attached
 * just before each check and detached when the answer arrives. Removing a player sends the removal
 * to the server, then drops the player from the shared short list, the scout list and the visible
 * grid, with a loading indicator shown during these steps.
 */
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client.Pages.ShortList
{
   public partial class ShortList : Client.FootUsPage
   {
      public ShortListView View
      {
         get
         {
            return Resources["ShortListViewDS"] as ShortListView;
         }
      }

      public ShortList()
      {
         InitializeComponent();

         this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
      }

      /// <summary>
      /// The page is localized first, then the view is initialized, then the buy widget is set up,
      /// and the purchase check is sent last, after the handler is attached.
      /// </summary>
      public override void Show()
      {
         LocalizationLib.Localization.LocalizeTraversal(this);
         View.Init();
         _buyItem.TextTitle = LocalizationLib.Localization.FormatString(ShopView.Instance.GetPurchaseSummary(TypePurchase.ShortListSlots));
         _buyItem.View.Price = ShopView.Instance.GetPurchasePrice(TypePurchase.ShortListSlots);
         // The days-left text uses the BUY_DAYS_LEFT key and fills its $DAYS placeholder from the
         // view's ScoutsDayLeft property.
         this._buyItem.View.TextDaysLeft = new LocalizedFormatedString( "BUY_DAYS_LEFT", "$DAYS", View, "ScoutsDayLeft" );
         ShopView.Instance.GotPurchase += new ShopView.CheckPurchaseEventHandler(GotPurchase);

         ShopView.Instance.CheckPurchase( Identifier.Instance.IdManager, TypePurchase.ShortListSlots );
         base.Show();
      }

      /// <summary>
      /// Opens the summary for the clicked player and then clears the selection, so the same row
      /// can be clicked again.
      /// </summary>
      private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
      {
         if ( (sender as DataGrid).SelectedItem != null )
         {
            ShortListRow row = (sender as DataGrid).SelectedItem as ShortListRow;

            if ( row != null )
            {
               FootUsPage.CurrentPage.ShowPlayerSummary( row.Player.Id, true );
            }

            (sender as DataGrid).SelectedItem = null;
         }
      }

      /// <summary>
      /// OnPurchaseCompleted is called back once the purchase is done, and it re-reads the purchase
      /// state.
      /// </summary>
      private void OnBuySlots(object sender, RoutedEventArgs e)
      {
         ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.ShortListSlots, this, this.OnPurchaseCompleted);
      }

      /// <summary>
      /// The handler detaches itself, so it handles one answer for each check that was sent.
      /// </summary>
      private void GotPurchase(SqlPurchase purchase)
      {
         ShopView.Instance.GotPurchase -= new ShopView.CheckPurchaseEventHandler(GotPurchase);
         View.GotPurchase(purchase);
      }

      /// <summary>
      /// The handler is attached again before the new check, so its answer reaches the view.
      /// </summary>
      private void OnPurchaseCompleted()
      {
         ShopView.Instance.GotPurchase += new ShopView.CheckPurchaseEventHandler(GotPurchase);
         ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.ShortListSlots);
      }

      /// <summary>
      /// The row, the chosen player and the combo's selected index are all passed to the view to
      /// update that grid row.
      /// </summary>
      private void OnPlayerSelected(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
      {
         ComboBox combo = sender as ComboBox;
         SqlPlayer player = combo.SelectedItem as SqlPlayer;
         ScoutShortListRow row = (sender as ComboBox).DataContext as ScoutShortListRow;

         View.UpdateGridRow(row, player, combo.SelectedIndex);
      }

      private void ShortListRemovePlayer_ClickAdd(object sender, RoutedEventArgs e)
      {
         PlayerRow row = (sender as FrameworkElement).DataContext as PlayerRow;

         if (row != null)
         {
            // Despite the handler's name, this adds the row's player to the short list.
            row.AddToShortList(row.Player.Id);
         }
      }

      private void ShortListRemovePlayer_ClickRemove(object sender, RoutedEventArgs e)
      {
         ShortListRow shortListRow = (sender as FrameworkElement).DataContext as ShortListRow;

         if (shortListRow != null)
         {
            // The removal is keyed on the player and the manager's own team, and is sent for the
            // current world.
            SqlFilterTeamShortList filter = new SqlFilterTeamShortList();
            filter.IdPlayer = shortListRow.Player.Id;
            filter.IdTeam = Identifier.Instance.IdTeam;

            LoadingManager.Instance.StartWaiting();
            RemoveFromShortList handler = new RemoveFromShortList();
            handler.DoWork(filter, Identifier.Instance.IdWorld);

            // On supprime l'entree dans la liste
            if (ShortListCommon.Instance.ShortList != null)
            {
               // The shared short list is updated only if it has been loaded.
               ShortListCommon.Instance.ShortList.Remove(shortListRow.Player.Id);
            }

            // On supprime l'entree dans la Scoutlist
            ScoutListCommon.Instance.RemoveFromScout(shortListRow.Player.Id);
            // The row is removed from the view last, after the shared lists.
            View.RemoveRow(shortListRow);
            LoadingManager.Instance.StopWaiting();
         }
      }
   }
}
