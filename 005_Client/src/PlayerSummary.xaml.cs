/*
 * A WPF user control that shows one player's summary and lets the user act on that player through
 * contracts, firing, transfers, affinity points, short list, scouting and stats. Data and server
 * work live in a PlayerSummaryView taken from the control's resources, and the code-behind
 * forwards button clicks to it and switches visual states. Most roster actions run only when
 * Identifier.Instance.HandleRoster is true, and otherwise show the "TASK_DONE_BY_IA" message.
 * Events raised by the view drive state changes back, and delegates supplied by the host page are
 * called when the user leaves.
 */
using System;
using Client.DataView;
using Client.Utils;
using LocalizationLib;
using Localization = LocalizationLib.Localization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Server.Sql.Object;
using Client;

namespace Client
{
	public partial class PlayerSummary : UserControl
	{
		/// <summary>
		/// Defaults to 0, and every change reaches OnCurrentPlayerIdChanged, including changes made
		/// by bindings or styles that skip the CLR setter.
		/// </summary>
		public static readonly DependencyProperty CurrentPlayerIdProperty = DependencyProperty.Register("CurrentPlayerId", typeof(ulong), typeof(PlayerSummary), new PropertyMetadata(0ul, OnCurrentPlayerIdChanged));

		private bool _lostCapture;

		/// <summary>
		/// A host-supplied delegate; while it is non-null the exit button is visible.
		/// </summary>
		private DialBox.DialBoxChoice _cancel;

		/// <summary>
		/// Called once by Exit with the reload flag and current player, then cleared.
		/// </summary>
		private DialBox.ExitPlayerSummary _exitCallBack;

		public PlayerSummaryView View
		{
			get
			{
				// Returns null if the resource is missing or is not a PlayerSummaryView.
				return base.Resources["PlayerSummaryViewDS"] as PlayerSummaryView;
			}
		}

		public ulong CurrentPlayerId
		{
			get
			{
				return (ulong)GetValue(CurrentPlayerIdProperty);
			}
			set
			{
				SetValue(CurrentPlayerIdProperty, value);
				// The callback re-enters this setter, and the second SetValue passes an equal
				// value, so WPF raises no further change and only View.PlayerID is updated.
				View.PlayerID = value;
			}
		}

		private static void OnCurrentPlayerIdChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			PlayerSummary playerSummary = o as PlayerSummary;
			if (playerSummary != null)
			{
				playerSummary.CurrentPlayerId = (ulong)e.NewValue;
			}
		}

		public DialBox.DialBoxChoice Cancel
		{
			set
			{
				_cancel = value;
				_exit.Visibility = ((_cancel != null) ? Visibility.Visible : Visibility.Collapsed);
			}
		}

		public DialBox.ExitPlayerSummary ExitCallBack
		{
			set
			{
				_exitCallBack = value;
			}
		}

		public bool IsBackPageToBeReloaded
		{
			get
			{
				return View.IsBackPageToBeReloaded;
			}
			set
			{
				View.IsBackPageToBeReloaded = value;
			}
		}

		public PlayerSummary()
		{
			InitializeComponent();
			// Hands the control's content to the localization library so its texts can be
			// translated.
			SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, base.Content);
			View.Picto = _picto;
			VisualStateManager.GoToState(this, "Close", false);
			VisualStateManager.GoToState(this, "FirePlayerAlert", true);
			// These view events are the only way the view moves this control's states, such as
			// closing after a fire or leaving edit mode after a transfer save.
			View.LocalizationDemand += View_LocalizationDemand;
			View.PlayerFired += View_PlayerFired;
			View.TransfertSaved += View_TransfertSaved;
			View.CloseContactDemand += View_CloseContactDemand;
		}

		private void View_CloseContactDemand(object sender, EventArgs e)
		{
			VisualStateManager.GoToState(this, "Close", true);
		}

		private void View_LocalizationDemand(object sender, EventArgs e)
		{
			Localize();
		}

		private void ContactClick(object sender, RoutedEventArgs e)
		{
			// The manager and all contracts are loaded first, and the view's CurrentContact then
			// picks the state; any other contact value leaves the state unchanged.
			View.GetManager();
			View.GetAllContract();
			switch (View.CurrentContact)
			{
			case PlayerSummaryView.Contact.TeamPlayer:
				VisualStateManager.GoToState(this, "TeamPlayer", true);
				break;
			case PlayerSummaryView.Contact.FreeAgent:
				VisualStateManager.GoToState(this, "FreeAgent", true);
				View.GetFreeAgentContract();
				break;
			case PlayerSummaryView.Contact.Transfer:
				VisualStateManager.GoToState(this, "TransPlayer", true);
				// The transfer offer panel is initialised with this control before the transfer
				// contract is fetched.
				_transfertOffer.Init(View.PlayerID, View.Transfert, this);
				View.GetTransfertContract();
				break;
			}
		}

		private void OnNewContract(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				VisualStateManager.GoToState(this, "NewContract", true);
				View.GetNewContract();
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnNewContractValidation(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.NewContractValidation();
				// After validating, the control returns to the team player view.
				VisualStateManager.GoToState(this, "TeamPlayer", true);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnFirePlayer(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				// Only shows the confirmation state; the firing itself happens in
				// OnFirePlayerValidation, and the view's PlayerFired event then closes the panel.
				VisualStateManager.GoToState(this, "FirePlayer", true);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnFirePlayerValidation(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.FirePlayer();
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void View_PlayerFired(object sender, EventArgs e)
		{
			VisualStateManager.GoToState(this, "Close", true);
			// The host page may leave Cancel unset, so it is called only when set.
			if (_cancel != null)
			{
				_cancel();
			}
		}

		private void OnTransfertPlayer(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				// A transfer can only be prepared for a signed player; otherwise an error message
				// is shown.
				if (((SqlPlayer)View.Player).Signed.Value)
				{
					View.GetTransfert();
					VisualStateManager.GoToState(this, "ExangePlayer", true);
				}
				else
				{
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_PLAYER_NOT_SIGNED", true);
				}
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnUse2AffinityPoints(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.Transfert2AffinityPointsToPlayer();
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnBuyAffinityPoint(object sender, RoutedEventArgs e)
		{
			// Unlike the other point actions, this one is not gated by HandleRoster.
			View.BuyAffinityWithMicro();
		}

		private void OnUsePopularityPoints(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.BuyAffinityWithPopularity();
				PlayerCommon.Instance.ForceInvalidate(View.Manager.IdTeam.Value);
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnTransfertValidation(object sender, RoutedEventArgs e)
		{
			// If the view rejects the transfer wishes, a message is shown and nothing is
			// validated.
			if (!View.IsTransferWishesValid())
			{
				FootUsPage.CurrentPage.ShowMessageBox("TRANSFERT_ERROR_SAME_LAP", true);
				return;
			}
			View.ValidateTransfert();
		}

		private void View_TransfertSaved(object sender, EventArgs e)
		{
			// After the view reports a saved transfer, the transfer panel returns to its non-edit
			// state.
			VisualStateManager.GoToState(_transfertGUI, "NonEdition", true);
		}

		private void OnCancelTransfert(object sender, RoutedEventArgs e)
		{
			View.DeleteTransfert();
		}

		private void OnAddToShortList(object sender, RoutedEventArgs e)
		{
			View.OnAddToShortList();
		}

		private void OnAddToScout(object sender, RoutedEventArgs e)
		{
			View.OnAddToScout();
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			Exit();
		}

		/// <summary>
		/// Runs the cancel delegate first, then the exit callback, and clears each one after its
		/// call, so a second Exit does nothing.
		/// </summary>
		private void Exit()
		{
			if (_cancel != null)
			{
				_cancel();
				// The property is used rather than the field so that the exit button is also
				// collapsed.
				Cancel = null;
				VisualStateManager.GoToState(this, "Close", true);
			}
			if (_exitCallBack != null)
			{
				_exitCallBack(IsBackPageToBeReloaded, View.Player);
				ExitCallBack = null;
			}
		}

		private void OnFreePlayerOffer(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.MakeFreeAgentOffer();
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			_lostCapture = false;
		}

		private void OnMouseLeave(object sender, RoutedEventArgs e)
		{
		}

		private void OnLostMouseCapture(object sender, MouseEventArgs e)
		{
			_lostCapture = true;
		}

		private void BindToolTip(object sender, RoutedEventArgs e)
		{
			// Expects sender to be a Grid holding a TextBlock named "Tiptool"; otherwise the cast
			// or FindName yields null and the next line throws.
			Grid grid = sender as Grid;
			FootUsToolTip footUsToolTip = new FootUsToolTip();
			footUsToolTip.View.Text = (grid.FindName("Tiptool") as TextBlock).Text;
			Style style = Application.Current.Resources["ToolTipStyle1"] as Style;
			ToolTip toolTip = new ToolTip();
			toolTip.Content = footUsToolTip;
			toolTip.Style = style;
			ToolTipService.SetToolTip(grid, toolTip);
		}

		private void OnSeeStatLog(object sender, RoutedEventArgs e)
		{
			View.GetStatLog();
			VisualStateManager.GoToState(this, "StatLog", true);
		}

		private void OnShowStatsSp(object sender, RoutedEventArgs e)
		{
			View.GetCareerStats();
			VisualStateManager.GoToState(this, "CareerStat", true);
		}

		public void Localize()
		{
			// Reapplies the current language to this control's tree; the view's LocalizationDemand
			// event calls it.
			Localization.SetLanguage(Localization.Language(), this);
		}

		public void SetDetailVisibility(bool status)
		{
			// All four detail panels are shown or collapsed together.
			Visibility visibility = Visibility.Visible;
			if (!status)
			{
				visibility = Visibility.Collapsed;
			}
			_transfertPlayer.Visibility = visibility;
			_teamPlayer.Visibility = visibility;
			_freePlayer.Visibility = visibility;
			_buttons.Visibility = visibility;
		}

		public void Clear()
		{
		}

		private void AddPoints(object sender, RoutedEventArgs e)
		{
		}

		private void OnValidatePointTransfert(object sender, RoutedEventArgs e)
		{
			if (Identifier.Instance.HandleRoster)
			{
				View.TransfertXAffinityPointsToPlayer();
			}
			else
			{
				FootUsPage.CurrentPage.ShowMessageBox("TASK_DONE_BY_IA", true);
			}
		}

		public byte Carac2Byte(int value)
		{
			// Scales a 0 to 10 value to 0 to 255, truncating fractions: 10 gives 255, 4 gives 102,
			// 3 gives 76. Values outside 0 to 10 fall outside byte range.
			return (byte)((double)value * 25.5);
		}

		private void OnCancel(object sender, MouseButtonEventArgs e)
		{
		}
	}
}
