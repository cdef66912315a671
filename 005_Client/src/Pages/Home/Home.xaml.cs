/*
 * Drives the home hub page. Home wires up the main menu, maps each menu button to a numbered page
 * transition, and checks whether the manager owns the league-info purchase; once the shop confirms
 * it, the stats button is enabled and the days left are shown. HomeView, found in the page
 * resources under the key HomeViewDS, is the bound data. It loads the full team and paints a 256
 * by 256 helmet in the team's two colours when the team has none. It also colours the menu borders
 * and arrows from cookies that mark pages already visited. The constructor only sets up the menu;
 * the purchase check and the data loads happen in Show.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using System.Windows.Media;
using Client.Utils;
using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Object;

namespace Client.Pages.Home
{
    public partial class Home : FootUsPage
    {
        /// <summary>
        /// Looked up in the page resources on every read. It is null if the key is missing or holds
        /// another type, and every member that uses View relies on it being present.
        /// </summary>
        public HomeView View
        {
            get
            {
                return Resources["HomeViewDS"] as HomeView;
            }
        }

        /// <summary>
        /// Forwards to the view model, so setting the colour on the page reaches bindings through
        /// HomeView's change notification.
        /// </summary>
        public SolidColorBrush UnvisitedPageColor
        {
            get { return View.UnvisitedPageColor; }
            set { View.UnvisitedPageColor = value; }
        }
        public SolidColorBrush VisitedPageColor
        {
            get { return View.VisitedPageColor; }
            set { View.VisitedPageColor = value; }
        }

        public Home()
        {
            InitializeComponent();

            // Passes the page's XAML content to the localization control's attached property.
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);

            // Lets the main menu call back into this page.
            pageMainMenu.SetParent(this);
        }

        public override void Show()
        {
            VisualStateManager.GoToState(this, "Normal", true);

            // The stats button stays disabled until GotPurchase confirms a matching league-info
            // purchase.
            pageMainMenu.SetEnableStatButton(false);

            // Subscribes before asking, so the answer to the check can reach GotPurchase. The
            // handler detaches itself only when a matching purchase arrives.
            DataView.ShopView.Instance.GotPurchase += new ShopView.CheckPurchaseEventHandler(GotPurchase);
            DataView.ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eInfoLeague);

            base.Show();

            // Loads the team's colours, full team and the championship the other pages read.
            CommonView.Instance.Init();
            // The retractile to-do menu and this page's own view load after the shared data, and
            // only then is the "Loaded" visual state entered.
            Identifier.Instance.MenuTodoRetractileView.Init();
            View.Init();

            VisualStateManager.GoToState(this, "Loaded", true);
        }

        /// <summary>
        /// Each menu button maps to its own numbered TransitionType, and the base page's
        /// DoTransition acts on it. Changing the number changes where the button leads.
        /// </summary>
        private void OnGameplanClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition1);
        }

        private void OnRosterClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition2);
        }

        private void OnTrainingClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition3);
        }

        private void OnShopClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition4);
        }

        private void OnTeamClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition5);
        }

        private void OnScheduleClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition6);
        }

        private void OnFinanceClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition7);
        }

        private void OnSearchClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition8);
        }

        private void OnDraftClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition9);
        }

        private void OnLeagueRosterClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition10);
        }

        private void OnInfoTeamClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition11);
        }

        private void OnStatistiquesClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition12);
        }

        private void OnChampionsClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition13);
        }

        private void OnAITaskClicked(object sender, RoutedEventArgs e)
        {
            DoTransition(FootUsPage.TransitionType.Transition14);
        }

        private void ButtonBuyInfoLeague_Click(object sender, RoutedEventArgs e)
        {
            // Starts the purchase from the current page. OnPurchaseInfoLeagueCompleted runs once
            // the shop reports the purchase done.
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.eInfoLeague, FootUsPage.CurrentPage, OnPurchaseInfoLeagueCompleted);
        }

        private void OnPurchaseInfoLeagueCompleted()
        {
            // Attaches GotPurchase again and repeats the check, so the stats button and the day
            // count update right after buying.
            ShopView.Instance.GotPurchase += new ShopView.CheckPurchaseEventHandler(GotPurchase);
            ShopView.Instance.CheckPurchase(Identifier.Instance.IdManager, TypePurchase.eInfoLeague);
        }

        private void GotPurchase(SqlPurchase purchase)
        {
            // Accepts only a league-info purchase for this account and this manager. A null or
            // non-matching result is ignored, and the handler stays attached.
            if (purchase != null &&
                purchase.IdAccount == Identifier.Instance.IdAccount && purchase.IdCharacter == Identifier.Instance.IdManager && purchase.TypePurchase == TypePurchase.eInfoLeague)
            {
                pageMainMenu.SetEnableStatButton(true);
                View.InfoLeagueDayLeft = ShopView.Instance.GetDaysLeft(purchase);
                // Removing a freshly built delegate works because delegates compare equal by
                // target and method.
                ShopView.Instance.GotPurchase -= new ShopView.CheckPurchaseEventHandler(GotPurchase);
            }
        }
    }

    public class HomeView : DataView.DataView
    {
        /// <summary>
        /// The default colours until the page's properties override them. The constructor also
        /// seeds the three arrows from the unvisited brush.
        /// </summary>
        private SolidColorBrush m_UnvisitedPageColor = new SolidColorBrush(Colors.Blue);
		private SolidColorBrush m_VisitedPageColor = new SolidColorBrush(Colors.Green);
        private Utils.LocalizedFormatedString _buyInfoLeague;
        /// <summary>
        /// The number of days returned by ShopView.GetDaysLeft for the confirmed purchase.
        /// </summary>
        private uint _infoLeagueDayLeft;
        private DataBaseLite.Handler.FullTeam _FullTeam;

        public uint InfoLeagueDayLeft
        {
            get { return _infoLeagueDayLeft; }
            set { _infoLeagueDayLeft = value; RaisePropertyChanged("InfoLeagueDayLeft"); }
        }

        public Utils.LocalizedFormatedString BuyInfoLeague
        {
            get { return _buyInfoLeague; }
            set { _buyInfoLeague = value; RaisePropertyChanged("BuyInfoLeague"); }
        }

        public FullTeam FullTeam
        {
            get { return _FullTeam; }
            set
            {
                _FullTeam = value;
                // Both the value and its sqlTeam must be non-null, since they are dereferenced
                // here. A helmet is built only when the team has none and both colours are set.
                // Because the result is stored on sqlTeam, assigning the same team again skips the
                // rebuild.
                if (_FullTeam.sqlTeam.Helmet == null && _FullTeam.sqlTeam.ColorPrimary != null && _FullTeam.sqlTeam.ColorSecondary != null)
                {
                    var primaryColor = Utils.ImageManager.GetColor(_FullTeam.sqlTeam.ColorPrimary);
                    var secondaryColor = Utils.ImageManager.GetColor(_FullTeam.sqlTeam.ColorSecondary);

                    using (Stream stream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
                    {
                        Uri resourceUri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                        var streamInfo = Application.GetResourceStream(resourceUri);
                        Stream inputStream = streamInfo.Stream;

                        const int width = 256;
                        const int height = 256;
                        // Four bytes per pixel, so 256 * 256 * 4 = 262144 bytes are read.
                        const int size = width * height * 4;

                        var pixels = new byte[size];

                        inputStream.Seek(0, System.IO.SeekOrigin.Begin);
                        inputStream.Read(pixels, 0, size);

                        var image = new Client.ImageNS.EditableImage(width, height);

                        for (int i = 0; i < height; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                // Byte offset of pixel (row i, column j). For example, row 1,
                                // column 2 gives (1 * 256 + 2) * 4 = 1032.
                                int pixNum = (i * width + j) * 4;
                                // The four bytes are taken in alpha, red, green, blue order, which
                                // is FromArgb's parameter order.
                                var originalColor = Color.FromArgb(pixels[pixNum + 0], pixels[pixNum + 1], pixels[pixNum + 2], pixels[pixNum + 3]);

                                // Passes the fixed values 105, 135, 225, 255 and the two team
                                // colours. The returned colour replaces the pixel.
                                var finalColor = SpriteAnimation.StaticSpritePlayer.Instance.ChangePixelColor(originalColor, 105, 135, 225, 255, primaryColor, secondaryColor, false);

                                // SetPixel takes the column first and the row second, so j comes
                                // before i.
                                image.SetPixel(j, i, finalColor);
                            }
                        }


                        var bitmap = new System.Windows.Media.Imaging.BitmapImage();
                        bitmap.BeginInit();
                        // With OnLoad the image is fully decoded at EndInit, so the bitmap does
                        // not keep depending on the source stream.
                        bitmap.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = image.GetStream();
                        bitmap.EndInit();

                        // Stored on the team record, which both caches it and is what the Helmet
                        // property reads.
                        _FullTeam.sqlTeam.Helmet = bitmap;
                    }
                }
                RaisePropertyChanged("FullTeam");
                // Helmet has no setter, so this notification is what makes its bindings re-read
                // it.
                RaisePropertyChanged("Helmet");
            }
        }

        /// <summary>The team's helmet in its colours, which FullTeam writes onto its sqlTeam field.</summary>
        public System.Windows.Media.Imaging.BitmapImage Helmet
        {
            // Null until the first team has been assigned.
            get { return _FullTeam == null ? null : _FullTeam.sqlTeam.Helmet; }
        }

        /// <summary>
        /// Callback handed to SelectFullTeam in Init. It routes the loaded team through the
        /// FullTeam setter, so the helmet is built there.
        /// </summary>
        public void OnFullTeamReceived(DataBaseLite.Handler.FullTeam team)
        {
            FullTeam = team;
        }

        public SolidColorBrush UnvisitedPageColor
        {
            get { return m_UnvisitedPageColor; }
            set
            {
                // Brushes are compared by reference, so a new brush with the same colour still
                // raises the notification.
                if (m_UnvisitedPageColor != value)
                {
                    m_UnvisitedPageColor = value;
                    RaisePropertyChanged("UnvisitedPageColor");
                }
            }
        }

        public SolidColorBrush VisitedPageColor
        {
            get { return m_VisitedPageColor; }
            set
            {
                if (m_VisitedPageColor != value)
                {
                    m_VisitedPageColor = value;
                    RaisePropertyChanged("VisitedPageColor");
                }
            }
        }

        private SolidColorBrush m_ArrowRoster;
        public SolidColorBrush ArrowRoster
        {
            get { return m_ArrowRoster; }
            set
            {
                if (m_ArrowRoster != value)
                {
                    m_ArrowRoster = value;
                    RaisePropertyChanged("ArrowRoster");
                }
            }
        }

        private SolidColorBrush m_ArrowTraining;
        public SolidColorBrush ArrowTraining
        {
            get { return m_ArrowTraining; }
            set
            {
                if (m_ArrowTraining != value)
                {
                    m_ArrowTraining = value;
                    RaisePropertyChanged("ArrowTraining");
                }
            }
        }

        private SolidColorBrush m_ArrowShop;
        public SolidColorBrush ArrowShop
        {
            get { return m_ArrowShop; }
            set
            {
                if (m_ArrowShop != value)
                {
                    m_ArrowShop = value;
                    RaisePropertyChanged("ArrowShop");
                }
            }
        }

        private SolidColorBrush m_BorderGameplan;
        public SolidColorBrush BorderGameplan
        {
            get { return m_BorderGameplan; }
            set
            {
                if (m_BorderGameplan != value)
                {
                    m_BorderGameplan = value;
                    RaisePropertyChanged("BorderGameplan");
                }
            }
        }

        private SolidColorBrush m_BorderRoster;
        public SolidColorBrush BorderRoster
        {
            get { return m_BorderRoster; }
            set
            {
                if (m_BorderRoster != value)
                {
                    m_BorderRoster = value;
                    RaisePropertyChanged("BorderRoster");
                }
            }
        }

        private SolidColorBrush m_BorderTraining;
        public SolidColorBrush BorderTraining
        {
            get { return m_BorderTraining; }
            set
            {
                if (m_BorderTraining != value)
                {
                    m_BorderTraining = value;
                    RaisePropertyChanged("BorderTraining");
                }
            }
        }

        private SolidColorBrush m_BorderShop;
        public SolidColorBrush BorderShop
        {
            get { return m_BorderShop; }
            set
            {
                if (m_BorderShop != value)
                {
                    m_BorderShop = value;
                    RaisePropertyChanged("BorderShop");
                }
            }
        }

        public HomeView()
        {
            // Assigned to the fields directly, so no notification is raised. All three arrows
            // share the same brush instance as UnvisitedPageColor.
            m_ArrowRoster = UnvisitedPageColor;
            m_ArrowTraining = UnvisitedPageColor;
            m_ArrowShop = UnvisitedPageColor;

            // Borders start white and change only when Init finds the page marked visited.
            BorderGameplan = new System.Windows.Media.SolidColorBrush(Colors.White);
            BorderRoster = new System.Windows.Media.SolidColorBrush(Colors.White);
            BorderTraining = new System.Windows.Media.SolidColorBrush(Colors.White);
            BorderShop = new System.Windows.Media.SolidColorBrush(Colors.White);
        }

        public void Init()
        {
            // The team arrives later through OnFullTeamReceived, while the cookie checks below run
            // at once.
            ServerData.Instance.SelectFullTeam(Identifier.Instance.IdTeam, OnFullTeamReceived);

            // The gameplan entry has no arrow, so only its border changes. Borders have no else
            // branch, so they keep their earlier value when the cookie is absent.
            if (CookieHandler.Instance.GetCookie("GamePlanPage") == "visited")
            {
                BorderGameplan = VisitedPageColor;
            }

            if (CookieHandler.Instance.GetCookie("RosterMyTeamPage") == "visited")
            {
                BorderRoster = VisitedPageColor;
                ArrowRoster = VisitedPageColor;
            }
            else
            {
                // Unlike the borders, each arrow is reset to the unvisited colour when its cookie
                // is not "visited".
                ArrowRoster = UnvisitedPageColor;
            }

            if (CookieHandler.Instance.GetCookie("TrainingPage") == "visited")
            {
                BorderTraining = VisitedPageColor;
                ArrowTraining = VisitedPageColor;
            }
            else
            {
                ArrowTraining = UnvisitedPageColor;
            }

            if (CookieHandler.Instance.GetCookie("ShopPage") == "visited")
            {
                BorderShop = VisitedPageColor;
                ArrowShop = VisitedPageColor;
            }
            else
            {
                ArrowShop = UnvisitedPageColor;
            }
        }
    }
}
