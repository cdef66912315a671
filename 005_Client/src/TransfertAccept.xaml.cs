/*
 * A dialog control that loads one player's transfer proposals, lets the user settle the
 * alternatives they leave open, and then accepts or declines the selected proposal. SetPlayer
 * starts two asynchronous loads in parallel: the transfers through selectTransfert and the teams
 * through TeamCommon. Whichever result arrives second lets TerminateLoading go on: it sets aside
 * one demand-type transfer as a summary and hands the rest to the view. Choosing a transfer in the
 * combo box fills three radio groups and loads that team's players. Accept trims the unchosen
 * alternatives from the transfer before validating it, and Decline deletes the transfer on the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Client.Utils;
using Server.Sql.Filter;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Join;
using DataBaseLite;
using LocalizationLib;

namespace Client
{
	public partial class TransfertAccept : DialUserControl
	{
		// Public ------------------------------------------------------------------
		public Client.DataView.TransfertAcceptView View
		{
			// The as cast gives null if the resource under this key is not a TransfertAcceptView.
			get { return (Resources["TransfertAcceptViewDS"] as DataView.TransfertAcceptView); }
		}
		/// <summary>
		/// Called only after the server has validated an accepted transfer.
		/// </summary>
		public delegate void CallbackTransfertComplete();

		// Private -----------------------------------------------------------------
		private SelectTransfert selectTransfert = new DataBaseLite.SelectTransfert();
		/// <summary>
		/// Each request object is created once and hooked up in the constructor, so every request
		/// from this control goes through these same instances.
		/// </summary>
		private DeleteTransfertDecline deleteTransfertDecline = new DataBaseLite.DeleteTransfertDecline();
		private ValidateTransfert validateTransfert = new DataBaseLite.ValidateTransfert();

		/// <summary>
		/// Both start null for each load and serve as readiness flags; TerminateLoading only
		/// proceeds once both are set.
		/// </summary>
		private SqlDictionaryTeam _dicTeam;
		private SqlDictionaryTransfert _dicTransfert;

		private CallbackTransfertComplete _callbackTransferComplete;
		/// <summary>
		/// The host's close action; when it is null the exit button is hidden and Close does
		/// nothing.
		/// </summary>
		private DialBox.DialBoxChoice _cancel;

		// Public Method -----------------------------------------------------------
		public TransfertAccept()
		{
			InitializeComponent();
			SetValue(LocalizedControl.ControlContentProperty, Content);

			// Each Completed handler ignores events whose UserState is not this control.
			selectTransfert.Completed += new EventHandler<SelectTransfertCompletedEventArgs>(SelectTransfertCompleted);
			deleteTransfertDecline.Completed += new EventHandler<DeleteTransfertDeclineCompletedEventArgs> (DeleteTransfertDeclineCompleted);
			validateTransfert.Completed += new EventHandler<ValidateTransfertCompletedEventArgs> (ValidateTransfertCompleted);

			_callbackTransferComplete = null;
		}
		public override DialBox.DialBoxChoice Cancel
		{
			set 
			{
				_cancel = value;
				_exit.Visibility = (_cancel != null) ? Visibility.Visible : Visibility.Collapsed;
			}
		}
		public void SetCallback(CallbackTransfertComplete callbackTransferComplete)
		{
			_callbackTransferComplete = callbackTransferComplete;
		}

		// Private Method ----------------------------------------------------------
		private void Close()
		{
			// The action runs once and is then cleared through the setter, which also hides the
			// exit button, so a second Close is a no-op.
			if (_cancel != null)
			{
				_cancel();
				Cancel = null;
			}
		}
		private void OnCancel(object sender, RoutedEventArgs e)
		{
			Close();
		}

		// Charge les transfert du joueur donné en paramètre
		public void SetPlayer(SqlPlayer sqlPlayer)
		{
			// Resetting both keeps TerminateLoading from combining a new result with data left
			// over from the previous player.
			_dicTeam = null;
			_dicTransfert = null;

			Client.Utils.LoadingManager.Instance.StartWaiting();
			selectTransfert.DoWork(new SqlFilterTransfert() { IdPlayer = sqlPlayer.Id, IdWorld = Client.Utils.Identifier.Instance.IdWorld }, this);
			// Runs in parallel with the transfer request, and its callback may arrive before or
			// after it.
			Client.DataView.TeamCommon.Instance.GetDictionary(CallbackCompleteTeam);
		}

		private void SelectTransfertCompleted(object sender, SelectTransfertCompletedEventArgs e)
		{
			if (e.UserState == this)
			{
				if (e.Error != null)
				{
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
					Client.Utils.LoadingManager.Instance.StopWaiting();
					return;
				}

				// A reply with Status false carries a message to show instead of usable data.
				if (e.Result.StatusInfoValue.Status)
				{
					_dicTransfert = e.Result;
					TerminateLoading();
				}
				else
				{
					FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
					Client.Utils.LoadingManager.Instance.StopWaiting();
				}
			}
		}

		public void CallbackCompleteTeam(SqlDictionaryTeam dic, object param)
		{
			_dicTeam = dic;
			TerminateLoading();
		}

		/// <summary>
		/// Called from both callbacks, it only gets past these checks on the second arrival; e.g.
		/// if the teams arrive first it returns at the transfer check, then runs in full when the
		/// transfers complete.
		/// </summary>
		private void TerminateLoading()
		{
			if (_dicTeam == null)
				return;

			if (_dicTransfert == null)
				return;

			// Met de coté le transfert de type 'Demand'
			foreach (ulong id in _dicTransfert.Data.Keys)
			{
				// Only the first transfer with IsOffer false is moved to the demand summary and
				// removed, and the break ends enumeration right after the dictionary is changed.
				SqlTransfert sqlTransfert = _dicTransfert.Data[id];

				if (sqlTransfert.IsOffer.Value == false)
				{
					View.UpdateDemandSummary(sqlTransfert);
					_dicTransfert.Data.Remove(id);
					break;
				}
			}

			View.SetTransfert(_dicTransfert, _dicTeam);
			Client.Utils.LoadingManager.Instance.StopWaiting();
		}

		// GESTION DES RADIOBUTTON -------------------------------------------------
		private void ClearRadio()
		{
			// Disables and unchecks all six buttons; used when no transfer is selected.
			RadioPlayer.IsEnabled = false;
			RadioTurn.IsEnabled = false;
			RadioPlayer.IsChecked = false;
			RadioTurn.IsChecked = false;

			RadioTurn1.IsEnabled = false;
			RadioTurn2.IsEnabled = false;
			RadioTurn1.IsChecked = false;
			RadioTurn2.IsChecked = false;

			RadioPlayer1.IsEnabled = false;
			RadioPlayer2.IsEnabled = false;
			RadioPlayer1.IsChecked = false;
			RadioPlayer2.IsChecked = false;
		}

		// Initialise la sélection des RadioButton
		private void ComboTransfert_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (View.CurrentTransfert == null)
			{
				ClearRadio();
				return;
			}

			SqlTransfert t = View.CurrentTransfert.SqlTransfert;

			// CallbackCompletePlayer fills the two player slots when this team's players are
			// loaded.
			DataView.PlayerCommon.Instance.GetDictionary(CallbackCompletePlayer, t.IdTeam.Value, null);

			// Initialisation du RadioButton Turn/Player
			if ((t.ChoiceTurnPlayer == TransfertOption.NONE) && (t.ChoiceTurnPlayer != null))
			{
				// The group is disabled only when the option is explicitly NONE; a null option
				// takes the else branch and enables it with RadioPlayer preselected.
				RadioPlayer.IsEnabled = false;
				RadioTurn.IsEnabled = false;
				RadioPlayer.IsChecked = false;
				RadioTurn.IsChecked = false;
			}
			else
			{
				RadioPlayer.IsEnabled = true;
				RadioTurn.IsEnabled = true;
				RadioPlayer.IsChecked = true;
			}

			// Initialisation du RadioButton Tour1/Tour2
			if ((t.DraftTurnOption == TransfertOption.NONE) && (t.DraftTurnOption != null))
			{
				RadioTurn1.IsEnabled = false;
				RadioTurn2.IsEnabled = false;
				RadioTurn1.IsChecked = false;
				RadioTurn2.IsChecked = false;
			}
			else
			{
				// Both round buttons are enabled only when main and option rounds are both
				// non-zero; the check then goes to the main round if set, else to the option round
				// (main 0, option 3 gives RadioTurn2).
				if ((t.DraftTurnMain != 0) && (t.DraftTurnOptionValue != 0))
				{
					RadioTurn1.IsEnabled = true;
					RadioTurn2.IsEnabled = true;
				}

				if (t.DraftTurnMain != 0)
				{
					RadioTurn1.IsChecked = true;
				}
				else
				{
					RadioTurn2.IsChecked = true;
				}
			}

			// Initialisation du RadioButton Player1/Player2
			if ((t.DraftPlayerOption == TransfertOption.NONE) && (t.DraftPlayerOption != null))
			{
				RadioPlayer1.IsEnabled = false;
				RadioPlayer2.IsEnabled = false;
				RadioPlayer1.IsChecked = false;
				RadioPlayer2.IsChecked = false;
			}
			else
			{
				// Same rule as the rounds, with Player_Type.None in place of zero.
				if ((t.DraftPlayerMain != Player_Type.None) && (t.DraftPlayerOptionValue != Player_Type.None))
				{
					RadioPlayer1.IsEnabled = true;
					RadioPlayer2.IsEnabled = true;
				}

				if (t.DraftPlayerMain != Player_Type.None)
				{
					RadioPlayer1.IsChecked = true;
				}
				else
				{
					RadioPlayer2.IsChecked = true;
				}
			}
		}

		public void CallbackCompletePlayer(SqlDictionaryPlayerJoin dic, object data)
		{
			// Récupère les joueurs
			ulong idMain = View.CurrentTransfert.SqlTransfert.DraftPlayerMainIdPlayer.Value;
			ulong idOption = View.CurrentTransfert.SqlTransfert.DraftPlayerOptionValueIdPlayer.Value;

			// A zero id means the slot is empty and is skipped; other ids are looked up in the
			// team's player dictionary.
			if (idMain != 0)
				View.CurrentTransfert.UpdatePlayer(1, dic.Data[idMain]);

			if (idOption != 0)
				View.CurrentTransfert.UpdatePlayer(2, dic.Data[idOption]);
		}

		// Bouton Accepter
		private void ButtonAccept_Click(object sender, RoutedEventArgs e)
		{
			if (View.CurrentTransfert == null)
				return;

			SqlTransfert t = View.CurrentTransfert.SqlTransfert;
			// The transfer is edited in place, so the object held by the view changes as well.
			t.IdWorld = Client.Utils.Identifier.Instance.IdWorld;

			// With AJOIN the user picked players or rounds: picking players zeroes both rounds,
			// and picking rounds clears both player types and their ids.
			if (t.ChoiceTurnPlayer == TransfertOption.AJOIN)
			{
				if (RadioPlayer.IsChecked.Value)
				{
					t.DraftTurnMain = 0;
					t.DraftTurnOptionValue = 0;
				}
				else
				{
					t.DraftPlayerMain = Player_Type.None;
					t.DraftPlayerOptionValue = Player_Type.None;

					t.DraftPlayerMainIdPlayer = 0;
					t.DraftPlayerOptionValueIdPlayer = 0;
				}
			}
			// Then which player and which round: each pair is read whether or not the offer also
			// leaves the choice between players and rounds.
			{
				if (t.DraftPlayerOption == TransfertOption.AJOIN)
				{
					// RadioPlayer1 keeps the main player and clears the option value; otherwise
					// the main player is cleared.
					if (RadioPlayer1.IsChecked.Value)
					{
						t.DraftPlayerOptionValue = Player_Type.None;
						t.DraftPlayerOptionValueIdPlayer = 0;
					}
					else
					{
						t.DraftPlayerMain = Player_Type.None;
						t.DraftPlayerMainIdPlayer = 0;
					}
				}

				if (t.DraftTurnOption == TransfertOption.AJOIN)
				{
					// Same choice for rounds: the unselected round is set to 0.
					if (RadioTurn1.IsChecked.Value)
						t.DraftTurnOptionValue = 0;
					else
						t.DraftTurnMain = 0;
				}
			}

			// The cached player data of both the user's team and the other team are forced invalid
			// before the transfer is sent.
			DataView.PlayerCommon.Instance.ForceInvalidate(Client.Utils.Identifier.Instance.IdTeam);
			DataView.PlayerCommon.Instance.ForceInvalidate(t.IdTeam.Value);

			validateTransfert.DoWork(t, this);
		}

		private void ValidateTransfertCompleted(object sender, ValidateTransfertCompletedEventArgs e)
		{
			if (e.UserState == this)
			{
				if (e.Error != null)
				{
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
				}
				else
				{
					if (!e.Result.Status)
					{
						FootUsPage.CurrentPage.ShowMessageBox(e.Result.Message, true);
					}
					else
					{
						// On success the view is emptied, the dialog closed and the caller
						// notified; on failure the dialog stays open showing the message.
						View.SetTransfert(null,null);
						Close();

						if (_callbackTransferComplete != null)
							_callbackTransferComplete();
					}
				}

				Client.Utils.LoadingManager.Instance.StopWaiting();
			}
		}

		// Bouton Refuser
		private void ButtonDecline_Click(object sender, RoutedEventArgs e)
		{
			if (View.CurrentTransfert == null)
				return;

			SqlTransfert t = View.CurrentTransfert.SqlTransfert;

			Client.Utils.LoadingManager.Instance.StartWaiting();
			// The transfer leaves the view at once without waiting for the reply; a failed delete
			// only shows a message and does not restore it.
			deleteTransfertDecline.DoWork(t, this);

			View.RemoveTransfert(View.CurrentTransfert);
		}

		private void DeleteTransfertDeclineCompleted(object sender, DeleteTransfertDeclineCompletedEventArgs e)
		{
			if (e.UserState == this)
			{
				if (e.Error != null)
				{
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
				}

				Client.Utils.LoadingManager.Instance.StopWaiting();
			}
		}

		// Bouton Info Player
		private void ButtonDetail1_Click(object sender, RoutedEventArgs e)
		{
			if (View.CurrentTransfert != null)
			{
				// Opens the summary of the main draft player; the second button does the same for
				// the option player.
				FootUsPage.CurrentPage.ShowPlayerSummary(View.CurrentTransfert.SqlTransfert.DraftPlayerMainIdPlayer.Value, true);
			}
		}
		private void ButtonDetail2_Click(object sender, RoutedEventArgs e)
		{
			if (View.CurrentTransfert != null)
			{
				FootUsPage.CurrentPage.ShowPlayerSummary(View.CurrentTransfert.SqlTransfert.DraftPlayerOptionValueIdPlayer.Value, true);
			}
		}
	}
}
