/*
 * Code-behind for the scouting page: the ScoutView resource holds three lists (players being
 * scouted, already scouted, and still to scout), and the page calls into it for each button or row
 * action. Whenever the view reports a change, each list is passed to CommonView.HideOrShowOn along
 * with its grid and its no-entries label. Showing the page calls View.Init, and returning from a
 * player summary reloads every list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Client.DataView;
using Client.Utils;
using Client.Pages;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql;

namespace Client.Pages.SearchPlayers
{
   public partial class ScoutPlayers : FootUsPage
   {
      /// <summary>
      /// Read from the page resources on every access, so it always gives the instance the XAML
      /// created.
      /// </summary>
      public Client.DataView.ScoutView View
      {
         get
         {
            return Resources["ScoutViewDS"] as Client.DataView.ScoutView;
         }
      }

      public ScoutPlayers()
      {
         InitializeComponent();
         this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
         // Subscribed in the constructor, so notifications from the view start before the page is
         // first shown.
         View.OnScoutListModified += new Client.DataView.ScoutView.OnComplete(OnScoutListModified);
      }

      private void OnScoutListModified()
      {
         // Each call pairs one list with its grid and its empty-state label.
         CommonView.HideOrShowOn<ScoutView.ScoutPlayerRow>(View.BeingScoutedGridList, _ScoutedWeekList, m_NoScoutLabel);
         CommonView.HideOrShowOn<ScoutView.ScoutPlayerRow>(View.ScoutedGridList, _ScoutedList, m_NoScoutedLabel);
         CommonView.HideOrShowOn<ScoutView.ScoutPlayerRow>(View.ToScoutGridList, _toScoutList, m_NoToScoutLabel);
      }

      public override void Show()
      {
         View.Init();
         base.Show();
      }

      /// <summary>
      /// After opening the player summary the selection is cleared, so clicking the same row again
      /// fires this handler again.
      /// </summary>
      private void OnSelectionChanged(object sender, MouseButtonEventArgs e)
      {
         if ((sender as DataGrid).SelectedItem != null)
         {
            var row = (sender as DataGrid).SelectedItem as ScoutView.ScoutPlayerRow;

            if (row != null && row.Player != null)
            {
               // ExitPlayerSummary is the return callback, so the lists are reloaded once the
               // summary closes.
               FootUsPage.CurrentPage.ShowPlayerSummary(row.Player.Id, this.ExitPlayerSummary, true);
            }

            (sender as DataGrid).SelectedItem = null;
         }
      }

      private void OnSelectionChangedShortList(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
      {
         // Only clicks in columns with a display index below 9 open the summary; the columns from
         // index 9 onward do not, and this handler leaves the selection as it is.
         if ((sender as DataGrid).SelectedItem != null && (sender as DataGrid).CurrentColumn.DisplayIndex < 9)
         {
            var app = ((sender as DataGrid).SelectedItem as ShortListRow);

            if (app != null)
            {
               FootUsPage.CurrentPage.ShowPlayerSummary(app.Player.Id, this.ExitPlayerSummary, true);
            }
         }
      }

      /// <summary>
      /// The row comes from the button's data context, so each button acts on the row it sits in; a
      /// button without such a row does nothing.
      /// </summary>
      private void ButtonLaunchScout_ClickAdd(object sender, RoutedEventArgs e)
      {
         ScoutView.ScoutPlayerRow row = (sender as Button).DataContext as ScoutView.ScoutPlayerRow;

         if (row != null)
         {
            View.AddToScout(row);
         }
      }

      /// <summary>
      /// Same lookup as the add button, but the row is queued to be scouted later.
      /// </summary>
      private void ButtonLaunchScout_ClickScoutLater(object sender, RoutedEventArgs e)
      {
         ScoutView.ScoutPlayerRow row = (sender as Button).DataContext as ScoutView.ScoutPlayerRow;

         if (row != null)
         {
            View.ScoutLater(row);
         }
      }

      /// <summary>
      /// The remove control is a RemoveButton, and its data context gives the row to drop from
      /// scouting.
      /// </summary>
      private void OnPlayerRemoveScout(object sender, RoutedEventArgs e)
      {
         ScoutView.ScoutPlayerRow row = (sender as RemoveButton).DataContext as ScoutView.ScoutPlayerRow;

         if (row != null)
         {
            View.RemoveFromScout(row);
         }
      }

      /// <summary>
      /// Both arguments are ignored; any return from a summary reloads every list.
      /// </summary>
      public void ExitPlayerSummary(bool updateAllPlayer, SqlPlayerJoin player)
      {
         View.UpdateAllList();
      }

   }
}
