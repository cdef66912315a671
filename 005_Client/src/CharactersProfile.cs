using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Join;

namespace Client
{
    /// <summary>
    /// The manager profiles page, the first page after login (Page.xaml charactersProfile): it
    /// lists the account's characters; playing one takes its manager, team and world into
    /// Identifier and goes to pageHome (Transition3). A new character gets a new world, made by
    /// CreateWorld and created by the scheduler, then goes to the character and team creation
    /// (Transition1); the account page is Transition2.
    /// </summary>
    public partial class CharactersProfile : FootUsPage
    {
        /// <summary>
        /// Reconnects to the world after a day has run (Page), and takes the new season, day and
        /// hour into Identifier.
        /// </summary>
        public DataBaseLite.WorldConnection worldConnection = new DataBaseLite.WorldConnection();

        private GetDataCharacterContainer getDataCharacterContainer = new GetDataCharacterContainer();
        private CreateWorld createWorld = new CreateWorld();
        /// <summary>
        /// Set while the scheduler creates the new character's world.
        /// </summary>
        private bool creatingWorld;

        public CharactersProfile()
        {
            InitializeComponent();
            getDataCharacterContainer.Completed += GetDataCharacterContainerCompleted;
            createWorld.Completed += CreateWorldCompleted;
            worldConnection.Completed += (sender, e) =>
            {
                if (e.Error != null || e.Result == null)
                    return;
                foreach (Server.Sql.Object.SqlInfoCurrent info in e.Result.Data.Values)
                {
                    if (info.Season.HasValue) Identifier.Instance.Season = (ushort)info.Season.Value;
                    if (info.Day.HasValue) Identifier.Instance.Day = info.Day.Value;
                    if (info.Hour.HasValue) Identifier.Instance.Hour = info.Hour.Value;
                }
                // The world is created: its teams can now be picked.
                if (creatingWorld)
                {
                    creatingWorld = false;
                    Identifier.Instance.IdWorld = 0;
                    DoTransition(TransitionType.Transition1);
                }
            };
        }

        public override void Show()
        {
            base.Show();
            LoadingManager.Instance.StartWaiting();
            getDataCharacterContainer.DoWork(Identifier.Instance.IdAccount, this);
        }

        void GetDataCharacterContainerCompleted(object sender, GetDataCharacterContainerCompletedEventArgs e)
        {
            if (e.UserState != this)
                return;
            if (e.Error == null && e.Result != null)
                _characters.ItemsSource = e.Result.DicFullManager == null ? null : e.Result.DicFullManager.Data.Values.ToList();
            else
                ShowMessageBox("ERROR_COM", true);
            LoadingManager.Instance.StopWaiting();
        }

        private void OnPlayClick(object sender, RoutedEventArgs e)
        {
            SqlFullManager manager = _characters.SelectedItem as SqlFullManager;
            if (manager == null)
                return;
            Identifier.Instance.ResetData(true);
            Identifier.Instance.IdManager = manager.Id;
            Identifier.Instance.TypeManager = manager.Manager ?? (TypeManager)(0);
            Identifier.Instance.CharacterName = manager.Name;
            Identifier.Instance.IdTeam = (uint)(manager.IdTeam ?? 0);
            Identifier.Instance.TeamName = manager.TeamName;
            Identifier.Instance.City = manager.City;
            Identifier.Instance.IdWorld = (uint)(manager.IdWorld ?? 0);
            Identifier.Instance.TypeLeague = manager.TypeLeague;
            // A world creation left with Home never reconnected: this connection plays the world.
            creatingWorld = false;
            worldConnection.DoWork(Identifier.Instance.IdWorld, true, this);
            // The team's scout rows are read now, as a finished day reads them (Page): the draft list
            // and the player page read them without loading them. The select names its world itself,
            // so it does not wait for the connection.
            DataView.ScoutListCommon.Instance.GetScoutedPlayerList(list => { });
            // Home (Page.OnHomeClicked) hid the day's controls: a character played shows them again.
            Page page = Identifier.Instance.Page;
            if (page != null)
                page.NextDay.Visibility = page.Home.Visibility = page._menuPageTransition.Visibility = page._faq.Visibility = Visibility.Visible;
            DoTransition(TransitionType.Transition3);
        }

        private void OnNewCharacterClick(object sender, RoutedEventArgs e)
        {
            LoadingManager.Instance.StartWaiting();
            createWorld.DoWork();
        }

        void CreateWorldCompleted(object sender, CreateWorldCompletedEventArgs e)
        {
            LoadingManager.Instance.StopWaiting();
            if (e.Error != null)
            {
                ShowMessageBox("ERROR_COM", true);
                return;
            }
            Identifier.Instance.ResetManager();
            Identifier.Instance.Day = (TypeDay)(0);
            Identifier.Instance.IdWorld = (uint)e.Result;
            creatingWorld = true;
            // The scheduler's World task creates the world as a day is run; its end reconnects
            // through worldConnection.
            Identifier.Instance.Page.RunWorldCreation();
        }

        private void OnAccountClick(object sender, RoutedEventArgs e)
        {
            DoTransition(TransitionType.Transition2);
        }
    }
}
