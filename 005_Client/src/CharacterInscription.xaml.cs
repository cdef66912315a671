/*
 * A WPF control for one step of a page flow: the user filters worlds, leagues and time zones,
 * browses teams in the FilterName grid, and then selects a team or sets up a new one, picks goals
 * and buys seasons. Nearly all state lives in the CharacterInscriptionView resource
 * "CharacterInscriptionDS", which each handler looks up again, while the roster panel uses
 * "RosterViewDS". Init must run after construction, because it prepares the view and subscribes to
 * its DisplayRank changes. GetTeam builds the team record to submit from the view's mode, filters
 * and objectives, and CreateTeamClick raises LaunchTeamCreate for a selected free team. Visual
 * states switch the layout, and general managers and owners get their own team-detail layout.
 */
using DataBaseLite;
using static Client.Utils.Parameters;
using System;
using Client.DataView;
using System.Windows;
using System.Windows.Controls;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Object;
using Client.Utils;
using System.Windows.Input;
namespace Client
{
	public partial class CharacterInscription : UserControl
	{
		/// <summary>
		/// Starts in the "ApplyCriteria" state and stores the grid's headers in its Tag, so that
		/// view_PropertyChanged can find columns by header text.
		/// </summary>
		public CharacterInscription()
		{
			InitializeComponent();
			this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            VisualStateManager.GoToState(this, "ApplyCriteria", false);
            // The grid's column headers, in column order, for view_PropertyChanged.
            ListTag tag = new ListTag();
            // The headers are read once here. view_PropertyChanged walks this list by position, so
            // entry i must stay grid column i; columns added or moved later would be mismatched.
            foreach (DataGridColumn column in FilterName.Columns)
                tag.stringList.Add(column.Header.ToString());
            FilterName.Tag = tag;
            
            // DataView reads the resource again on each access. This subscription is made here,
            // before Init runs.
            DataView.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(DataView_PropertyChanged);
		}

        void DataView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "WorldInfoCurrent")
            {
                var currentSeason = this.DataView.WorldInfoCurrent;
            }
        }

		/// <summary>
		/// Order matters: the header and the view are initialised before the view's PropertyChanged
		/// is subscribed and the first grid row is selected. Each call adds one more
		/// view_PropertyChanged subscription.
		/// </summary>
		public void Init()
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			m_teamHeader.Init();
			m_teamHeader.OnShow();
			view.Init();
            view.TextInfoWorld = null;   // première init
            view.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(view_PropertyChanged);
            // Refreshes the team count for the PRO league, which is also the league that Clear
            // restores.
            Identifier.Instance.UpdateCountTeam(TypeLeague.PRO);
            FilterName.SelectedIndex = 0;
		}

        /// <summary>
        /// Applies the view's DisplayRank visibility to every column headed RANK_ATTACK or
        /// RANK_DEFENSE. For example, with headers [NAME, RANK_ATTACK, RANK_DEFENSE], columns 1 and
        /// 2 are shown or hidden together, and column 0 is left as it is.
        /// </summary>
        void view_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayRank")
            {
                CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
                ListTag tag = FilterName.Tag as ListTag;
                int i = 0;
                foreach (string item in tag.stringList)
                {
                    if (item == "RANK_ATTACK" || item == "RANK_DEFENSE")
                    {
                      FilterName.Columns[i].Visibility = view.DisplayRank;
                    }
                    i++;
                }
            }
        }

		public void Clear()
		{
            // Returns to the criteria layout before the filters are reset.
            VisualStateManager.GoToState(this, "ApplyCriteria", false);
            WorldsCB.SelectedIndex = -1;
            LeagueCB.SelectedIndex = -1;
            // The world and league lists are deselected first, then the filters are reset to their
            // defaults: no world, Advanced league, no time zone (the local worlds have none, so a
            // time-zone filter would leave no world).
            DataView.FilterWorld = null;
			DataView.FilterLeague = TypeLeague.PRO;
			DataView.FilterTimezone = TypeTimezone.Undefined;
			DataView.SelectedObjectives.Clear();
            // An id of 0 leaves the team header with no team.
            m_teamHeader.IdTeam = 0;
            CharacterInscriptionView workView = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
            // Hides the confirmation panel that OnFilterNameChanged shows for teams with no owner.
            workView.ConfirmationVisibility = Visibility.Collapsed;
        }

		/// <summary>
		/// Returns null when the resource is missing or not a CharacterInscriptionView, and
		/// otherwise returns whatever team the view holds, which may itself be null.
		/// </summary>
		public FullTeam GetFullTeam()
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				return view.SelectedTeam;
			}
			return null;
		}

		/// <summary>
		/// In Creation mode a new team is built from the chosen world and league, and FilterWorld
		/// must be set or reading its Id throws. Otherwise the view's SelectedTeam must be set, and
		/// its sqlTeam is returned after the objective step below.
		/// </summary>
		public SqlTeam GetTeam()
		{
			SqlTeam newTeam = null;
			if (IsCreationMode())
			{
				newTeam = new SqlTeam();
				newTeam.IdWorld = DataView.FilterWorld.Id;
				newTeam.League = DataView.FilterLeague;
			}
			else
			{
				CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
				FullTeam team = view.SelectedTeam;

				newTeam = team.sqlTeam;
			}
			TypeManager type = DataView.ManagerType;
			// Only a general manager writes objective ids. The HEAD_COACH, ASSIST_ATT and
			// ASSIST_DEF entries must all be in SelectedObjectives by then, and
			// GoalSelectionChange stores them. Every other role leaves the objective ids as they
			// were.
			switch (type)
			{
				case TypeManager.GENERAL_MANAGER:
					newTeam.IdObjectiveHead = (int)DataView.SelectedObjectives[TypeManager.HEAD_COACH].Id;
					newTeam.IdObjectiveAtt = (int)DataView.SelectedObjectives[TypeManager.ASSIST_ATT].Id;
					newTeam.IdObjectiveDef = (int)DataView.SelectedObjectives[TypeManager.ASSIST_DEF].Id;
					break;
				case TypeManager.ASSIST_ATT:
					break;
				case TypeManager.ASSIST_DEF:
					break;
				case TypeManager.HEAD_COACH:
					break;
				case TypeManager.OWNER:
					break;
			}
			return newTeam;
		}

		/// <summary>
		/// Each click adds 100 to Micros, so 0 becomes 100 and then 200.
		/// </summary>
		private void AddMicros(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				view.Micros = view.Micros + 100;
			}
		}

		/// <summary>
		/// Returns null when the resource is missing or has another type, and the callers that
		/// dereference it then throw.
		/// </summary>
		public CharacterInscriptionView DataView
		{
			get { return Resources["CharacterInscriptionDS"] as CharacterInscriptionView; }
		}

		public bool IsCreationMode()
		{
			if (DataView.Mode == CharacterInscriptionView.InscriptionMode.Creation)
				return true;
			return false;
		}

		/// <summary>
		/// Only general managers and owners may create a team and get the creation layout. Every
		/// other role is sent to selection of an existing team.
		/// </summary>
		private void SearchNeawTeamClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				if ((view.ManagerType == Server.Sql.TypeManager.GENERAL_MANAGER) ||
					(view.ManagerType == Server.Sql.TypeManager.OWNER))
				{
					view.Mode = CharacterInscriptionView.InscriptionMode.Creation;
					VisualStateManager.GoToState(this, "ApplyCriteriaCreation", true);
				}
				else
				{
					view.Mode = CharacterInscriptionView.InscriptionMode.Selection;
					VisualStateManager.GoToState(this, "ApplyCriteria", true);
				}
			}
		}

		private void SearchExistingTeamClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
            if (view != null)
				view.Mode = CharacterInscriptionView.InscriptionMode.Selection;
			// The layout changes even when the view resource is missing.
			VisualStateManager.GoToState(this, "ApplyCriteria", true);
		}

		/// <summary>
		/// Shows the confirmation panel only when the chosen team's IdOwner is 0. It then asks for
		/// the full team and the roster in the world that WorldInfoCurrent holds. IdWorld must have
		/// a value, or .Value throws InvalidOperationException.
		/// </summary>
		private void OnFilterNameChanged(object sender, SelectionChangedEventArgs e)
		{
            DataGrid grid = sender as DataGrid;
            if (grid != null)
            {
                DataBaseLite.SqlStatAgrTeamFull temp = grid.SelectedItem as DataBaseLite.SqlStatAgrTeamFull;
                RosterView rosterView = Resources["RosterViewDS"] as RosterView;
				// ne lancer cette demande que lors d'un changement de sélection.
				if (temp != null && rosterView.IdTeam != (uint)temp.FullTeam.sqlTeam.Id)
				{
					CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
					if (view != null)
						m_teamHeader.IdTeam = temp.FullTeam.sqlTeam.Id;

					view.ConfirmationVisibility = temp.FullTeam.sqlTeam.IdOwner == 0 ? Visibility.Visible : Visibility.Collapsed;
					// The listed team carries its id and name only: its world is the one the list was read
					// from.
					view.GetFullTeam(temp.FullTeam.sqlTeam.Id, SelectFullTeamCallBack, view.WorldInfoCurrent.IdWorld.Value);
					// The roster's team id is set before UpdatePlayerList, and it is the same id
					// the equality check above compares against on the next event.
					rosterView.TypeRoster = 4;
					rosterView.IdTeam = (uint)temp.FullTeam.sqlTeam.Id;
					rosterView.UpdatePlayerList((uint)view.WorldInfoCurrent.IdWorld.Value);
				}
			}
		}

        /// <summary>
        /// A mouse-button twin of the selection handler with the same body, so a click reloads the
        /// team only when the selected row names a different team than the roster.
        /// </summary>
        private void OnFilterNameChanged(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            if (grid != null)
            {
				DataBaseLite.SqlStatAgrTeamFull temp = grid.SelectedItem as DataBaseLite.SqlStatAgrTeamFull;
                RosterView rosterView = Resources["RosterViewDS"] as RosterView;
                // ne lancer cette demande que lors d'un changement de sélection.
				if (temp != null && rosterView.IdTeam != (uint)temp.FullTeam.sqlTeam.Id)
                {
                    CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
                    if (view != null)
						m_teamHeader.IdTeam = temp.FullTeam.sqlTeam.Id;

					view.ConfirmationVisibility = temp.FullTeam.sqlTeam.IdOwner == 0 ? Visibility.Visible : Visibility.Collapsed;
					view.GetFullTeam(temp.FullTeam.sqlTeam.Id, SelectFullTeamCallBack, view.WorldInfoCurrent.IdWorld.Value);
                    rosterView.TypeRoster = 4;
					rosterView.IdTeam = (uint)temp.FullTeam.sqlTeam.Id;
					rosterView.UpdatePlayerList((uint)view.WorldInfoCurrent.IdWorld.Value);
                }
            }
        }

		/// <summary>
		/// Stores the chosen league, and an empty selection keeps the previous one. AdvancedPro
		/// refreshes the PRO team count, and the current season is requested again whenever a world
		/// is already chosen.
		/// </summary>
		private void OnFilterLeague(object sender, SelectionChangedEventArgs e)
		{
            ListBox listbox = sender as ListBox;
            CharacterInscriptionView workView = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
            if (listbox != null && workView != null)
			{
                DisplayParameter<LeagueChoice> choice = listbox.SelectedItem as DisplayParameter<LeagueChoice>;
                if (choice != null)
                    workView.LeagueChoice = choice.Value;
                if (workView.LeagueChoice == LeagueChoice.AdvancedPro)
                    Identifier.Instance.UpdateCountTeam(TypeLeague.PRO);
				if (workView.FilterWorld != null)
					workView.GetCurrentSeason(workView.FilterWorld);
			}
		}

		/// <summary>
		/// An empty selection leaves FilterTimezone unchanged.
		/// </summary>
		private void OnTimeZoneChange(object sender, SelectionChangedEventArgs e)
		{
			ComboBox combo = sender as ComboBox;

			if (combo != null)
			{
				DisplayParameter<TypeTimezone> choice = combo.SelectedItem as DisplayParameter<TypeTimezone>;

				if (choice != null)
				{
					CharacterInscriptionView workView = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
					workView.FilterTimezone = choice.Value;
				}
			}
		}

		/// <summary>
		/// Sets the world filter and asks for that world's current season. An empty selection keeps
		/// the previous world.
		/// </summary>
		private void OnWorldChange(object sender, SelectionChangedEventArgs e)
		{
            ListBox listbox = sender as ListBox;
			if (listbox != null)
			{
                SqlWorld world = listbox.SelectedItem as SqlWorld;

				if (world != null)
				{
					CharacterInscriptionView workView = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
					workView.FilterWorld = world;
					workView.GetCurrentSeason(world);
				}
            }
		}

		/// <summary>
		/// Asks for the full team without a callback, using the current world's id, which must have
		/// a value. It then shows the detail layout that matches the role, and nothing happens when
		/// no row is selected.
		/// </summary>
		private void SeeTeamsDetailsClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
            DataBaseLite.SqlStatAgrTeamFull selected = FilterName.SelectedItem as DataBaseLite.SqlStatAgrTeamFull;
            SqlTeam team = selected != null ? selected.FullTeam.sqlTeam : null;
            if (team != null && view != null)
            {
				view.GetFullTeam(team.Id, null, view.WorldInfoCurrent.IdWorld.Value);
				if ((view.ManagerType == Server.Sql.TypeManager.GENERAL_MANAGER) ||
					(view.ManagerType == Server.Sql.TypeManager.OWNER))
				{
					VisualStateManager.GoToState(this, "ShowTeamGeneralManager", true);
				}
				else
				{
					VisualStateManager.GoToState(this, "ShowTeam", true);
				}
			}
		}
		public delegate void LaunchTeamCreateEventHandler(object sender, LaunchTeamCreateEventArgs e);

		public void SelectFullTeamCallBack(bool status)
		{
		}

		/// <summary>
		/// Takes a team from the caller as the selection and opens the detail layout for the role,
		/// without any server request.
		/// </summary>
		public void TransfertTeam(FullTeam team)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				view.SelectedTeam = team;
				if ((view.ManagerType == Server.Sql.TypeManager.GENERAL_MANAGER) ||
					(view.ManagerType == Server.Sql.TypeManager.OWNER))
				{
					VisualStateManager.GoToState(this, "ShowTeamGeneralManager", true);
				}
				else
				{
					VisualStateManager.GoToState(this, "ShowTeam", true);
				}
			}
		}
		#region event lanch Servers
		/// <summary>
		/// Records 10 seasons. Only a general manager gets "BuyGeneralManager", and owners get
		/// "Buy" here even though they share the general-manager layout for team details.
		/// </summary>
		private void Take10SeasonsClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				view.SeasonsBought = 10;
				if (view.ManagerType == Server.Sql.TypeManager.GENERAL_MANAGER)
				{
					VisualStateManager.GoToState(this, "BuyGeneralManager", true);
				}
				else
				{
					VisualStateManager.GoToState(this, "Buy", true);
				}
			}
		}

		/// <summary>
		/// Same as the 10-season handler, but with 5 seasons.
		/// </summary>
		private void Take5SeasonsClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			if (view != null)
			{
				view.SeasonsBought = 5;
				if (view.ManagerType == Server.Sql.TypeManager.GENERAL_MANAGER)
				{
					VisualStateManager.GoToState(this, "BuyGeneralManager", true);
				}
				else
				{
					VisualStateManager.GoToState(this, "Buy", true);
				}
			}
		}
        
		/// <summary>
		/// Raised only by CreateTeamClick.
		/// </summary>
		public event LaunchTeamCreateEventHandler LaunchTeamCreate;

		public class LaunchTeamCreateEventArgs : EventArgs
		{
			public LaunchTeamCreateEventArgs()
				: base()
			{ }
		}

		/// <summary>
		/// The confirmation panel is hidden first. The event fires only when a handler is attached,
		/// a team is selected and that team IsFree, and otherwise the click has no further effect.
		/// </summary>
		private void CreateTeamClick(object sender, RoutedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			view.ConfirmationVisibility = Visibility.Collapsed;
			if (LaunchTeamCreate != null)
			{
				if (view.SelectedTeam != null)
				{
					if (view.SelectedTeam.IsFree)
						LaunchTeamCreate(this, new LaunchTeamCreateEventArgs());
				}
			}
		}
		#endregion

        /// <summary>
        /// Relies on the control sitting inside an element whose parent is a PageHandlerCreation,
        /// and takes the user back to Step1.
        /// </summary>
        private void backClick(object sender, RoutedEventArgs e)
        {
			((((this.Parent as FrameworkElement).Parent) as PageHandlerCreation))
			 .GotoStep(Steps.eStep.Step1);
		}

		/// <summary>
		/// Stores the chosen objective under its own Manager role, which is the key GetTeam reads
		/// for a general manager.
		/// </summary>
		private void GoalSelectionChange(object sender, SelectionChangedEventArgs e)
		{
			CharacterInscriptionView view = Resources["CharacterInscriptionDS"] as CharacterInscriptionView;
			ComboBox combo = sender as ComboBox;
			if (combo != null && view != null)
			{
				DisplayParameter<SqlObjective> choice = combo.SelectedItem as DisplayParameter<SqlObjective>;

				if (choice != null)
				{
					view.SetSelectedObjective(choice.Value.Manager, choice.Value);
				}
			}
		}
	}
}
