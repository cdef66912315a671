/*
 * Switches a draft list button between its Add and Remove visual states and forwards clicks to the
 * shared draft view. When IdPlayer changes, the state follows whether the shortlist already holds
 * that id. A click switches the state at once, then passes the button's DataContext, read as
 * SqlPlayerJoin, to the add or remove call.
 */
using System.Windows;
using System.Windows.Controls;
using Server.Sql.Object;
using Server.Sql.Join;
using Client.Pages.Draft;

namespace Client
  {
  public partial class AddRemoveFromDraftList : UserControl
    {
    public ulong IdPlayer
      {
      get { return (ulong)GetValue(IdPlayerProperty); }
      set { SetValue(IdPlayerProperty, value); }
      }

    public static readonly DependencyProperty IdPlayerProperty =
    DependencyProperty.Register("IdPlayer", typeof(ulong), typeof(AddRemoveFromDraftList), new PropertyMetadata((ulong)0, new PropertyChangedCallback(OnIdPlayerChanged)));
    /// <summary>
    /// Runs only on a real change, so the default 0 never triggers a lookup. Until an id is set,
    /// the control keeps the Remove state set in the constructor.
    /// </summary>
    private static void OnIdPlayerChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
      {
      var c = o as AddRemoveFromDraftList;

      if (DraftSharedView.Instance.ShortList.Data.ContainsKey((ulong)e.NewValue))
        VisualStateManager.GoToState(c, "Remove", true);
      else
        VisualStateManager.GoToState(c, "Add", true);
      }

    public AddRemoveFromDraftList()
      {
      InitializeComponent();

      VisualStateManager.GoToState(this, "Remove", true);
      }

    private void OnRemoveClick(object sender, RoutedEventArgs e)
      {
      VisualStateManager.GoToState(this, "Add", true);

      var button = sender as Button;
      if (button != null && button.DataContext != null)
        DraftSharedView.Instance.RemoveFromShortlist(button.DataContext as SqlPlayerJoin);
      }

    private void OnAddClick(object sender, RoutedEventArgs e)
      {
      VisualStateManager.GoToState(this, "Remove", true);

      var button = sender as Button;
      if (button != null && button.DataContext != null)
        DraftSharedView.Instance.AddToDraftlist(button.DataContext as SqlPlayerJoin);
      }
    }
  }
