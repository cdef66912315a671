/*
 * Hosts every FootUsPage of the client in one WPF control, routes navigation between them, and
 * drives the scheduler that runs a game day. The constructor registers each page with the App and
 * initializes it with PageTransition as its callback. It also records in TransitionDic the page
 * names that each of the page's transition types leads to, and ChangePageCallBack later turns a
 * page's transition into a ShowPage call by reading that table. OnNextDay runs the scheduler on a
 * BackgroundWorker, talks to it over a named pipe and reports each hour to the UI thread. When the
 * day ends, shared data is reloaded and a counter of finished async updates removes the waiting
 * overlay; the scheduler's state is shared between the UI and worker threads through
 * Application.Current.Properties["SchedulerState"].
 */
using Client.DataView;
using Client.Pages.Budget;
using Client.Pages.ClubStatististic;
using Client.Pages.Draft;
using Client.Pages.DepthChart;
using Client.Pages.Faq;
using Client.Pages.GamePlan;
using Client.Pages.Injuries;
using Client.Pages.League;
using Client.Pages.Match;
using Client.Pages.MailPage;
using Client.Pages.News;
using Client.Pages.Philosophie;
using Client.Pages.Playbook;
using Client.Pages.Roster;
using Client.PageControls.Tutorial;
using Client.Pages.Score;
using Client.Pages.SearchPlayers;
using Client.Pages.Standing;
using Client.Pages.Training;
using Client.Pages.Trans_Injuries;
using Client.Pages.UserMatch;
using ShadowScheduler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Pipes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Client.Utils;
using System.Globalization;
using Server.Sql;
using Client.Pages.Team;
using System.Collections.ObjectModel;
using Client.Pages;
using Tool;
using Client.Pages.Home;

namespace Client
{
    public partial class Page : UserControl, ILoadingListener
    {
        #region Constantes

        /// <summary>
        /// The two language codes handled by the constructor's cookie check and by the ENGLISH and
        /// FRENCH buttons.
        /// </summary>
        public static readonly string[] CurrentLanguages = new string[] { "EN", "FR" };

        #endregion

        #region Class

        /// <summary>
        /// Holds, by name only, where one page's transitions lead. Names is indexed by the numeric
        /// value of a transition type in ChangePageCallBack's default case, and NameMenu1 to
        /// NameMenu6 answer the Menu1 to Menu6 types and are what ShowPage hands to the menus.
        /// </summary>
        private class TransitionName
        {
            /// <summary>
            /// Stays empty when no list is given, so a default-case transition from such a page
            /// finds nothing to show, since Count is 0.
            /// </summary>
            public List<string> Names { get; private set; }
            public string NameMenu1 { get; set; }
            public string NameMenu2 { get; set; }
            public string NameMenu3 { get; set; }
            public string NameMenu4 { get; set; }
            public string NameMenu5 { get; set; }
            public string NameMenu6 { get; set; }
            public TransitionName(List<FootUsPage> _lPages,
                FootUsPage _pageMenu1, FootUsPage _pageMenu2,
                FootUsPage _pageMenu3, FootUsPage _pageMenu4,
                FootUsPage _pageMenu5, FootUsPage _pageMenu6)
            {
                Names = new List<string>();

                // A missing page is stored as an empty string, which the full ShowPage overload
                // ignores as a page name.
                NameMenu1 = _pageMenu1 != null ? _pageMenu1.Name : String.Empty;
                NameMenu2 = _pageMenu2 != null ? _pageMenu2.Name : String.Empty;
                NameMenu3 = _pageMenu3 != null ? _pageMenu3.Name : String.Empty;
                NameMenu4 = _pageMenu4 != null ? _pageMenu4.Name : String.Empty;
                NameMenu5 = _pageMenu5 != null ? _pageMenu5.Name : String.Empty;
                NameMenu6 = _pageMenu6 != null ? _pageMenu6.Name : String.Empty;

                // A null list is allowed. The list order is the index order, e.g. for
                // pageGamePlanOffensive index 1 is the name of pageGamePlan.
                if (_lPages != null)
                {
                    foreach (FootUsPage page in _lPages)
                    {
                        Names.Add(page.Name);
                    }
                }
            }
        }
        
        #endregion

        #region Delegate
        /// <summary>
        /// Signature of ChangePage handlers: the page raising the transition and its arguments,
        /// whose transition type selects the target in ChangePageCallBack.
        /// </summary>
        public delegate void ChangePageEventHandler(FootUsPage sender, FootUsPage.TransitionEventArgs e);
        #endregion

        #region Constantes

        /// <summary>
        /// Tag Message Box
        /// </summary>
        private const string ASK_PLAYER_SELECTION = "ASK_PLAYER_SELECTION";
        private const string ASK_CONNECTION = "ASK_CONNECTION";
        /// <summary>
        /// What the scheduler sends, in place of NewDay, when it has created a new world.
        /// </summary>
        private const string WORLD_CREATION_COMPLETE = "World Creation Complete !";

        public const bool showLogin = false;

        /// <summary>
        /// Cookie key under which the chosen language code is kept between runs; at start only the
        /// value "FR" selects French.
        /// </summary>
        private const String COOKIEKEYLANGUAGE = "Language";
        private const int COOKIEDAYS = 365;

        /// <summary>
        /// Number of TryToCompleteTasks calls needed after a day ends before the waiting overlay is
        /// removed; bw_RunWorkerCompleted starts two updates whose callbacks each make one call.
        /// </summary>
        private const int m_MaxNbrWaitingTask = 2;

        #endregion

        #region Attributes

        /// <summary>
        /// Spinner storyboard built in the constructor; StartWaiting begins it and StopWaiting
        /// stops it.
        /// </summary>
        private Storyboard opacityAnim;

        /// <summary>
        /// Maps a page name to its TransitionName and is filled once in the constructor. Every name
        /// later passed to MyAccountMenu_Click, to ShowPage with transition arguments or to
        /// ChangePageCallBack as a sender must be a key here.
        /// </summary>
        private Dictionary<string, TransitionName> TransitionDic;

        /// <summary>
        /// Backing delegate for the ChangePage event; PageTransition invokes it.
        /// </summary>
        private ChangePageEventHandler changePageHandler;

        /// <summary>
        /// True from hour 23 of a match day until the day's worker completes; while it is set,
        /// StopWaiting leaves the transition menu disabled.
        /// </summary>
        private bool isInMatch;
        /// <summary>
        /// Set by the worker when the day was ended by a stop request rather than by the
        /// scheduler's last message, so completion skips the data reload and the day advance.
        /// </summary>
        private bool back;
        /// <summary>
        /// Count of finished post-day updates, reset to 0 when it reaches m_MaxNbrWaitingTask.
        /// </summary>
        private int m_NbrCompletedTask;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the spinner, applies the saved language, fills TransitionDic and opens
        /// charactersProfile. The Identifier singleton receives this control, the shop and a
        /// navigation helper before any page is registered, so pages can reach them from their Init
        /// onward.
        /// </summary>
        public Page()
        {
            InitializeComponent();
            Identifier.Instance.Page = this;
            Identifier.Instance.Shop = pageShop;
            Identifier.Instance.NavigationHelperView = new NavigationHelperView();

            // Keeps this control the size of the main window; see Content_Resized.
            Application.Current.MainWindow.SizeChanged += new SizeChangedEventHandler(Content_Resized);

            #region Anim WaitCanvas

            // One full turn, 0 to 360 degrees every 1000 ms and repeated forever, on the
            // RotateTransform named rtAngle.
            this.opacityAnim = new Storyboard();
            this.opacityAnim.RepeatBehavior = RepeatBehavior.Forever;
            DoubleAnimation myDoubleAnimation1 = new DoubleAnimation();
            myDoubleAnimation1.From = 0.0;
            myDoubleAnimation1.To = 360;
            myDoubleAnimation1.Duration = new Duration(TimeSpan.FromMilliseconds(1000));
            Storyboard.SetTargetName(myDoubleAnimation1, "rtAngle");
            Storyboard.SetTargetProperty(myDoubleAnimation1, new PropertyPath(RotateTransform.AngleProperty));  
            opacityAnim.Children.Add(myDoubleAnimation1);
            // Adding the storyboard to WaitCanvas's resources places it in that name scope, where
            // the target name "rtAngle" is looked up when the storyboard begins.
            WaitCanvas.Resources.Add("TransformDemo", opacityAnim);

            #endregion
            // Lets LoadingManager.Instance.StartWaiting and StopWaiting reach this control's
            // overlay through ILoadingListener.
            LoadingManager.Instance.Register(this);
            // Shop items navigate through the same handler as the flat menu.
            ShopView.Instance.Click += this.MainMenu_ItemClick;

            //Init tuto: the bubble stands over the pages, in their grid.
            Uri uri = new Uri("/Tutorials.xml", UriKind.Relative);
            TutorialItem.Instance.Init(___Grid__Page_controls.Children,
                                       Application.GetResourceStream(uri).Stream);

            #region Language
            // Any cookie value other than "FR", including no cookie, gives English.
            CookieHandler ch = new CookieHandler(COOKIEDAYS);
            string cookieLanguage = ch.GetCookie(COOKIEKEYLANGUAGE);
            if (cookieLanguage == "FR")
            {
                LocalizationLib.Localization.SetLanguage("FR", LayoutRoot);
            }
            else
            {
                LocalizationLib.Localization.SetLanguage("EN", LayoutRoot);
            }

            #endregion

            #region TransitionDict

            // Each RegisterPage below adds one key, and Dictionary.Add throws on a duplicate name,
            // so each page may be registered only once. The list argument feeds Names, the six
            // pages after it fill NameMenu1 to NameMenu6, and null slots become empty names.
            TransitionDic = new Dictionary<string, TransitionName>();

            #region accountCreation
            
            // For accountCreation, index 0 leads to charactersProfile and index 1 to
            // pageHandlerCreation; there are no menu targets.
            RegisterPage(accountCreation,
                new List<FootUsPage>() { charactersProfile, pageHandlerCreation },
                null, null, null, null, null, null);

            #endregion

            #region accountProfile

            // Registered with no targets, so this page's transitions only work through the fixed
            // cases of ChangePageCallBack.
            RegisterPage(accountProfile);

            #endregion

            #region charactersProfil
            // For charactersProfile, indexes 0 to 3 lead to handler creation, account creation,
            // pageHome and pageAITask.
            RegisterPage(charactersProfile,
                new List<FootUsPage>() { pageHandlerCreation, accountCreation, pageHome, pageAITask },
                null, null, null, null, null, null);

            #endregion

            #region pageHandlerCreation
            RegisterPage(pageHandlerCreation,
                new List<FootUsPage>() { charactersProfile },
                null, null, null, null, null, null);

            #endregion

            #region pageGamePlan

            // Field group: every Field page shares these six menu targets, so Menu2 opens
            // pageGamePlan from any of them. The Gameplan case's sub-menu index 2 matches that
            // position.
            RegisterPage(pageGamePlan,
                new List<FootUsPage>() { pagePlaybookOffensive, pagePlaybookDefensive },
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);

            #endregion

            #region pagePlaybookOffensive

            RegisterPage(pagePlaybookOffensive,
                null,
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);

            #endregion

            #region pagePlaybookDefensive

            RegisterPage(pagePlaybookDefensive,
                null,
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);

            #endregion

            #region pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam

            // GamePlanGeneric's Offense, Defense and Special buttons raise Transition1 to 3.
            RegisterPage(pageGamePlanOffensive,
                new List<FootUsPage>() { pageGamePlanOffensive, pageGamePlan, pageGamePlanSpecial },
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);
            // Shares pageGamePlanOffensive's list, so the same index opens the same page from
            // both.
            RegisterPage(pageGamePlanSpecial,
                new List<FootUsPage>() { pageGamePlanOffensive, pageGamePlan, pageGamePlanSpecial },
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);
            RegisterPage(pagePhilosophie,
                null,
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);
            RegisterPage(pageDepthChartMyTeam,
                null,
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);

            #endregion

            #region pageRosterMyTeam

            // Roster group: pageInjuriesTeam is fourth, pageSearchPlayers fifth and
            // pageScoutPlayers sixth. These are the positions the Injuries, Recruitment and Scout
            // cases select with sub-menu indexes 4, 5 and 6.
            RegisterPage(pageRosterMyTeam,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageRosterMyTeam2

            RegisterPage(pageRosterMyTeam2,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageRosterMyTeam3

            RegisterPage(pageRosterMyTeam3,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageInjuriesTeam

            RegisterPage(pageInjuriesTeam,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageScoutPlayers

            RegisterPage(pageScoutPlayers,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageShortList

            // pageShortList uses the Roster group's menu targets, though it is not one of them
            // itself.
            RegisterPage(pageShortList,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageCalendarInfos

            // Schedule group: index 0 opens pageMatchDetails and index 1 opens pageReplay. Only
            // four menu slots are set, so Menu5 and Menu6 hold empty names, and
            // pageDraftPlayerList in the third slot is what the draft cases' sub-menu index 3
            // points at.
            RegisterPage(pageCalendarInfo,
                new List<FootUsPage>() { pageMatchDetails, pageReplay },
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageCalendarTeam, null, null);

            #endregion

            #region pageCalendarLeague

            RegisterPage(pageCalendarLeague,
                new List<FootUsPage>() { pageMatchDetails, pageReplay },
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageCalendarTeam, null, null);
            RegisterPage(pageCalendarTeam,
                null,
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageCalendarTeam, null, null);

            #endregion

            #region pageStanding

            RegisterPage(pageStanding);

            #endregion  
            
            #region pageSearchPlayers

            RegisterPage(pageSearchPlayers,
                null,
                pageRosterMyTeam, pageRosterMyTeam2, pageRosterMyTeam3, pageInjuriesTeam, pageSearchPlayers, pageScoutPlayers);

            #endregion

            #region pageMatchDetails

            RegisterPage(pageMatchDetails,
                new List<FootUsPage>() { pageReplay },
                null, null, null, null, null, null);

            #endregion

            #region pageDraftPlayerList

            // Draft pages replace the fourth slot with pageNextTurn.
            RegisterPage(pageDraftPlayerList,
                new List<FootUsPage>() { pageDraftRecap },
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageNextTurn, null, null);

            #endregion

            #region pageDraftShortList

            RegisterPage(pageDraftShortList,
                new List<FootUsPage>() { pageDraftRecap},
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageNextTurn, null, null);

            #endregion

            #region pageDraftRecap

            RegisterPage(pageDraftRecap,
                null,
                pageCalendarLeague, pageCalendarInfo, pageDraftPlayerList, pageNextTurn, null, null);

            #endregion
            
            #region pageNextTurn

            // pageNextTurn's menu lists the three draft pages instead of the calendar pages.
            RegisterPage(pageNextTurn,
                null,
                pageDraftPlayerList, pageDraftShortList, pageDraftRecap, null, null, null);
            
            #endregion

            #region pageAITask

            // Index 0 opens pageNews.
            RegisterPage(pageAITask,
                new List<FootUsPage>() { pageNews },
                null, null, null, null, null, null);

            #endregion

            //League

            #region pageLeaders

            RegisterPage(pageLeaders,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);

            #endregion

            #region pageLeagueStat

            // Stats group: pageLeagueStat is third, as the TeamStats case's sub-menu index 3
            // expects, and pageLeaders is first, the page the Stats case opens.
            RegisterPage(pageLeagueStat,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);

            #endregion

            #region pageStatTeams

            RegisterPage(pageStatTeams,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);

            #endregion

            #region pageStatGeneral

            RegisterPage(pageStatGeneral,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);

            #endregion

            #region pageComparaison, pageDepthChartAllTeam

            RegisterPage(pageComparaison,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);
            RegisterPage(pageDepthChartAllTeam,
                null,
                pageLeaders, pageStatTeams, pageLeagueStat, pageStatGeneral, pageComparaison, pageDepthChartAllTeam);

            #endregion

            #region pageNews

            // League group: pageNews is first, the page the League case opens.
            RegisterPage(pageNews,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);
            
            #endregion
           
            #region pageLeagueTransactions

            RegisterPage(pageLeagueTransactions,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);

            #endregion
         
            #region pageInjuriesLeague

            RegisterPage(pageInjuriesLeague,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);

            #endregion  
           
            #region pageChampions

            RegisterPage(pageChampions,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);

            #endregion  
            
            #region pageRosterAllTeam, pageTrans_InjuriesAllTeam

            RegisterPage(pageRosterAllTeam,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);
            RegisterPage(pageTrans_InjuriesAllTeam,
                null,
                pageNews, pageLeagueTransactions, pageInjuriesLeague, pageChampions, pageRosterAllTeam, pageTrans_InjuriesAllTeam);

            #endregion

            //Shop

            #region pagePurchases

            RegisterPage(pagePurchases,
                pageShop, null, null);

            #endregion  
          
            #region pageShop

            // The four-argument overload fills only Menu1 to Menu3 and leaves Names empty; here
            // Menu1 leads back to pagePurchases.
            RegisterPage(pageShop,
                pagePurchases, null, null);

            #endregion  
            
            //Team

            #region pageTeam

            RegisterPage(pageTeam,
                new List<FootUsPage> { pageCalendarInfo, pageGamePlan, pageLeagueStat, pageReplay},
                pageMailPage, null, null, null, null, null);

            #endregion  
        
            #region pageTeamNews

            // Team group: pageSalaries is second, matching the Finances case's sub-menu index 2.
            // Indexes 0 to 3 open the calendar, game plan, league stats and replay pages.
            RegisterPage(pageTeamNews,
                new List<FootUsPage> { pageCalendarInfo, pageGamePlan , pageLeagueStat, pageReplay},
                pageTeamNews, pageSalaries, pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam, null);

            #endregion  
    
            #region pageSalaries

            RegisterPage(pageSalaries,
                null,
                pageTeamNews, pageSalaries, pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam, null);

            #endregion

            #region pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam

            RegisterPage(pageBudget,
                null,
                pageTeamNews, pageSalaries, pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam, null);
            RegisterPage(pageClubStatistics,
                null,
                pageTeamNews, pageSalaries, pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam, null);
            RegisterPage(pageTrans_InjuriesMyTeam,
                null,
                pageTeamNews, pageSalaries, pageBudget, pageClubStatistics, pageTrans_InjuriesMyTeam, null);

            #endregion

            #region pageMailPage

            // Menu1 from the mail page leads back to pageTeam.
            RegisterPage(pageMailPage, pageTeam, null, null);

            #endregion

            #region pageTraining

            RegisterPage(pageTraining,
                null,
                pageTraining, pageGamePlan, pageGamePlanOffensive, pageGamePlanSpecial, pagePhilosophie, pageDepthChartMyTeam);

            #endregion  
      
            #region pageTrainingResult

            // Result page shown by bw_ProgressChanged at hour 23 of a match day, registered with
            // no targets.
            RegisterPage(pageTrainingResult);

            #endregion 

            #region pageMatchInteractif

            RegisterPage(pageMatchInteractif);

            #endregion

            #region pageAutomaticMatch

            // Index 0 opens pageScore.
            RegisterPage(pageAutomaticMatch,
                new List<FootUsPage>() { pageScore },
                null, null, null, null, null, null);

            #endregion  

            #region pageScore

            RegisterPage(pageScore,
                new List<FootUsPage>() { pageMatchDetails, pageReplay },
                null, null, null, null, null, null);

            #endregion

            #region pageHome

            // pageHome's list maps fourteen indexes, from 0 for pageGamePlan to 13 for pageAITask,
            // and it has no menu targets.
            RegisterPage(pageHome, 
                new List<FootUsPage>{pageGamePlan, pageRosterMyTeam, pageTraining, pageShop, pageTeam,
                                    pageCalendarLeague, pageSalaries, pageSearchPlayers, 
                                    pageDraftPlayerList, pageRosterAllTeam, pageNews, pageLeaders, pageChampions,
                                     pageAITask},
                null, null, null, null, null, null);
            
            #endregion

            #region Init Page

            // Any FootUsPage in the page grid whose IsInitialized is false at this point is
            // registered with no targets, so it still gets a TransitionDic entry and the
            // PageTransition callback.
            Grid grid = FindName("___Grid__Page_controls") as Grid;
            foreach (UIElement element in grid.Children)
            {
                if (element is FootUsPage)
                {
                    FootUsPage page = element as FootUsPage;
                    if (!page.IsInitialized)
                    {
                        RegisterPage(page);
                    }
                }
            }

            #endregion

            #endregion

            // The account id is fixed at 1 before the first page opens.
            Identifier.Instance.IdAccount = 1;

            // Goes through the short ShowPage, which passes empty menu names; charactersProfile is
            // exempt from the manager check.
            ShowPage(charactersProfile.Name);

            hyperbar.HyperItemClick += new MouseButtonEventHandler(hyperbar_HyperItemClick);
            _menuFlat.ItemClick += MainMenu_ItemClick;

            // Subscribing here routes every page's transition, raised through PageTransition, to
            // ChangePageCallBack.
            ChangePage += ChangePageCallBack;

            // Once the world's day is read again (after a day has run), the team's last and next
            // matches are read too.
            charactersProfile.worldConnection.Completed += (sender, e) => Identifier.Instance.UpdateStatMatches();
        }

        #endregion

        #region CallBack

        /// <summary>
        /// CallBack to resize the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Content_Resized(object sender, EventArgs e)
        {
            // Copies ActualWidth and ActualHeight on every size change of the main window.
            this.Width = Application.Current.MainWindow.ActualWidth;
            this.Height = Application.Current.MainWindow.ActualHeight;
        }
        #endregion

        #region Button Management / Pages Navigation

        private void _passwordBox_AccessGranted(object sender, RoutedEventArgs e)
        {
            ShowPage(charactersProfile.Name);
        }

        /// <summary>
        /// Shared by the flat menu and the shop; a non-empty page name must be a key of
        /// TransitionDic.
        /// </summary>
        private void MainMenu_ItemClick(object sender, SubMenuItem.ClickItemEventArgs e)
        {
            // An item with no page, such as MenuFlat's tutorial check, opens nothing.
            if (e.PageName != String.Empty)
                ShowPage(e);
        }

        private void MyAccountMenu_Click(object sender, string strPage)
        {
            // Throws KeyNotFoundException if strPage names no registered page; no transition
            // arguments are passed on.
            TransitionName transitionName = TransitionDic[strPage];
            ShowPage(strPage,
                transitionName.NameMenu1, transitionName.NameMenu2, transitionName.NameMenu3, 
                transitionName.NameMenu4, transitionName.NameMenu5, transitionName.NameMenu6,
                null);
        }

        /// <summary>
        /// Show FAQ
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Routed Event Args</param>
        private void OnFaqClick(object sender, SubMenuItem.ClickItemEventArgs e)
        {
            // Clears the main menu's selected button before the FAQ page is shown.
            _menuPageTransition.SwitchMenuButtonsState("None");
            ShowPage(e);
        }

        /// <summary>
        /// Shows a page with all six menu names empty and no transition arguments; it is used for
        /// fixed pages such as charactersProfile and pageTrainingResult.
        /// </summary>
        private void ShowPage(string pageName)
        {
            ShowPage(pageName,
                String.Empty, String.Empty, String.Empty,
                String.Empty, String.Empty, String.Empty,
                (FootUsPage.TransitionEventArgs)null);
        }

        /// <summary>
        /// Fills the six menu names from the page's own TransitionDic entry, so the menus show the
        /// group that page belongs to.
        /// </summary>
        public void ShowPage(string pageName, FootUsPage.TransitionEventArgs e)
        {
            TransitionName transitionName = TransitionDic[pageName];
            ShowPage(pageName,
                transitionName.NameMenu1, transitionName.NameMenu2, transitionName.NameMenu3,
                transitionName.NameMenu4, transitionName.NameMenu5, transitionName.NameMenu6,
                e);
        }

        private void ShowPage(SubMenuItem.ClickItemEventArgs e)
        {
            TransitionName transitionName = TransitionDic[e.PageName];
            ShowPage(e.PageName,
                transitionName.NameMenu1, transitionName.NameMenu2, transitionName.NameMenu3,
                transitionName.NameMenu4, transitionName.NameMenu5, transitionName.NameMenu6,
                null);
        }

        /// <summary>
        /// Change current page
        /// </summary>
        /// <param name="pageName"></param>
        /// <param name="nameMenu1"></param>
        /// <param name="nameMenu2"></param>
        /// <param name="nameMenu3"></param>
        /// <param name="nameMenu4"></param>
        /// <param name="nameMenu5"></param>
        /// <param name="nameMenu6"></param>
        /// <param name="e"></param>
        public void ShowPage(string pageName,
            string nameMenu1, string nameMenu2, string nameMenu3, string nameMenu4, string nameMenu5, string nameMenu6,
            FootUsPage.TransitionEventArgs e)
        {
            // An empty name does nothing.
            if (pageName != String.Empty)
            {
                // The shop is hidden before every page change.
                pageShop.Hide();

                // Without a chosen manager (IdManager 0), only the shop, purchases, account and
                // profile pages may open. Any other name shows the ASK_PLAYER_SELECTION box on the
                // current page and redirects to charactersProfile, and the recursive call ends
                // because charactersProfile is in the allowed set.
                if (
                    pageName != "pageShop" &&
                    pageName != "pagePurchases" &&
                    pageName != "accountCreation" &&
                    pageName != "accountProfile" &&
                    pageName != "charactersProfile" &&
                    pageName != "pageHandlerCreation" &&
                    Identifier.Instance.IdManager == 0
                    )
                {
                    FootUsPage.CurrentPage.ShowMessageBox(ASK_PLAYER_SELECTION, true);
                    ShowPage(charactersProfile.Name);
                    return;
                }

                App currentApp = Application.Current as App;
                
                // Save the menu transition page
                _menuPageTransition.SetLastPageShowned(nameMenu1, nameMenu2, nameMenu3, nameMenu4, nameMenu5, nameMenu6);
                // The flat menu receives the page name and only the first three menu names.
                _menuFlat.SetLastPageShowned(pageName, nameMenu1, nameMenu2, nameMenu3);

                // The App performs the actual page switch, with the transition arguments, after
                // both menus have been updated.
                currentApp.ShowPage(pageName, e);
            }
        }

        private void hyperbar_HyperItemClick(object sender, MouseButtonEventArgs e)
        {
            // An empty PageName on the clicked bar item means no navigation.
            HyperBarControl item = sender as HyperBarControl;
            if (item.PageName != String.Empty)
            {
                ShowPage(item.PageName, (FootUsPage.TransitionEventArgs)null);
            }
        }
        
        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag holds the page name.
            Button currentView = sender as Button;
            ShowPage(currentView.Tag as string, (FootUsPage.TransitionEventArgs)null);
        }

        #region Language

        private void ENGLISH_Click(object sender, RoutedEventArgs e)
        {
            string language = "EN";
            LocalizationLib.Localization.SetLanguage(language, LayoutRoot);

            // This cookie is what the constructor reads on the next start.
            CookieHandler ch = new CookieHandler(COOKIEDAYS);
            ch.SetCookie(COOKIEKEYLANGUAGE, language);
            _menuPageTransition.SetLastPageShowned();
        }

        private void FRENCH_Click(object sender, RoutedEventArgs e)
        {            
            string language = "FR";
            LocalizationLib.Localization.SetLanguage(language, LayoutRoot);

            CookieHandler ch = new CookieHandler(COOKIEDAYS);
            ch.SetCookie(COOKIEKEYLANGUAGE, language);
            _menuPageTransition.SetLastPageShowned();
        }

        /// <summary>
        /// Returns the localization library's result for the code; unlike the buttons, it saves no
        /// cookie.
        /// </summary>
        public bool SetLanguage(string language)
        {
            return LocalizationLib.Localization.SetLanguage(language, LayoutRoot);
        }

        #endregion

        #region Page Management

        /// <summary>
        /// Registers a page with no Names and no menu targets.
        /// </summary>
        private void RegisterPage(FootUsPage page)
        {
            RegisterPage(page, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Fills only Menu1 to Menu3 and leaves Names empty.
        /// </summary>
        private void RegisterPage(FootUsPage page, FootUsPage _pageMenu1, FootUsPage _pageMenu2, FootUsPage _pageMenu3)
        {
            RegisterPage(page, null, _pageMenu1, _pageMenu2, _pageMenu3, null, null, null);
        }

        private void RegisterPage(FootUsPage page,
            List<FootUsPage> _lPages,
            FootUsPage _pageMenu1, FootUsPage _pageMenu2,
            FootUsPage _pageMenu3, FootUsPage _pageMenu4,
            FootUsPage _pageMenu5, FootUsPage _pageMenu6)
        {
            // When Application.Current is not an App, only the App registration is skipped; Init
            // and the table entry still happen.
            App currentApp = Application.Current as App;

            if (currentApp != null)
            {
                currentApp.RegisterPage(page);
            }

            // Each page gets PageTransition as its transition callback, the shared dialog box and
            // the transition menu.
            page.Init(PageTransition, dialBox, new List<UserControl> { _menuPageTransition });
            // Add throws ArgumentException when page.Name is already a key.
            TransitionDic.Add(page.Name,
                new TransitionName(_lPages,
                _pageMenu1, _pageMenu2,
                _pageMenu3, _pageMenu4,
                _pageMenu5, _pageMenu6));

        }

        /// <summary>
        /// Lock-free add and remove: each reads the delegate, builds the combined or reduced one,
        /// and stores it only if changePageHandler still holds what was read. If another thread
        /// changed it in between, the loop retries with the new value, so no subscription is lost.
        /// </summary>
        public event ChangePageEventHandler ChangePage
        {
            add
            {
                ChangePageEventHandler handler = changePageHandler;
                ChangePageEventHandler handlerOld;
                do
                {
                    handlerOld = handler;
                    ChangePageEventHandler handlerNew = (ChangePageEventHandler)Delegate.Combine(handlerOld, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref changePageHandler, handlerNew, handlerOld);
                } while (handler != handlerOld);
            }
            remove
            {
                ChangePageEventHandler handler = changePageHandler;
                ChangePageEventHandler handlerOld;
                do
                {
                    handlerOld = handler;
                    ChangePageEventHandler handlerNew = (ChangePageEventHandler)Delegate.Remove(handlerOld, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref changePageHandler, handlerNew, handlerOld);
                } while (handler != handlerOld);
            }
        }

        /// <summary>
        /// Callback pour changer de page
        /// </summary>
        private void ChangePageCallBack(FootUsPage sender, FootUsPage.TransitionEventArgs e)
        {
            // The shop is hidden before any page switch, whatever the transition type.
            Identifier.Instance.Shop.HideShop();
            
            switch (e.eTransitionType)
            {
                // Home returns to charactersProfile.
                case FootUsPage.TransitionType.Home:
                    ShowPage(charactersProfile.Name, e);
                    break;

                // Menu1 to Menu6 read the sender's own TransitionDic entry, so the sender must be
                // registered; an empty slot yields an empty name.
                case FootUsPage.TransitionType.Menu1:
                    ShowPage(TransitionDic[sender.Name].NameMenu1, e);
                    break;

                case FootUsPage.TransitionType.Menu2:
                    ShowPage(TransitionDic[sender.Name].NameMenu2, e);
                    break;

                case FootUsPage.TransitionType.Menu3:
                    ShowPage(TransitionDic[sender.Name].NameMenu3, e);
                    break;

                case FootUsPage.TransitionType.Menu4:
                    ShowPage(TransitionDic[sender.Name].NameMenu4, e);
                    break;

                case FootUsPage.TransitionType.Menu5:
                    ShowPage(TransitionDic[sender.Name].NameMenu5, e);
                    break;

                case FootUsPage.TransitionType.Menu6:
                    ShowPage(TransitionDic[sender.Name].NameMenu6, e);
                    break;

                // A communication error sends the user to accountCreation.
                case FootUsPage.TransitionType.ErrorCom:
                    ShowPage(accountCreation.Name, e);
                    break;

                case FootUsPage.TransitionType.TodoList:
                    ShowPage(e.PageName, e);
                    break;

                // The named cases open a fixed page and then select the transition menu's main
                // button. Where a sub-menu index is given, it is the page's 1-based position among
                // its group's menu targets, e.g. pageSalaries is second in the Team group, hence
                // 2.
                case FootUsPage.TransitionType.Team:
                    ShowPage(pageTeamNews.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Team");
                    break;

                case FootUsPage.TransitionType.Roster:
                    ShowPage(pageRosterMyTeam.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Roster");
                    break;

                case FootUsPage.TransitionType.Finances:
                    ShowPage(pageSalaries.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Team");
                    _menuPageTransition.SwitchSubMenuButtonsState(2);
                    break;

                case FootUsPage.TransitionType.Recruitment:
                    ShowPage(pageSearchPlayers.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Roster");
                    _menuPageTransition.SwitchSubMenuButtonsState(5);
                    break;

                case FootUsPage.TransitionType.TeamStats:
                    ShowPage(pageLeagueStat.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Stats");
                    _menuPageTransition.SwitchSubMenuButtonsState(3);
                    break;

                case FootUsPage.TransitionType.Field:
                    ShowPage(pageTraining.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Field");
                    break;

                case FootUsPage.TransitionType.Scout:
                    ShowPage(pageScoutPlayers.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Roster");
                    _menuPageTransition.SwitchSubMenuButtonsState(6);
                    break;

                case FootUsPage.TransitionType.Injuries:
                    ShowPage(pageInjuriesTeam.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Roster");
                    _menuPageTransition.SwitchSubMenuButtonsState(4);
                    break;

                case FootUsPage.TransitionType.League:
                    ShowPage(pageNews.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("League");
                    break;

                case FootUsPage.TransitionType.Standings:
                    ShowPage(pageStanding.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Standings");
                    break;

                case FootUsPage.TransitionType.Schedule:
                    ShowPage(pageCalendarLeague.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Schedule");
                    break;

                case FootUsPage.TransitionType.Stats:
                    ShowPage(pageLeaders.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Stats");
                    break;

                // All three draft cases keep Schedule's third sub-menu button, the slot that holds
                // pageDraftPlayerList.
                case FootUsPage.TransitionType.DraftPlayers:
                    ShowPage(pageDraftPlayerList.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Schedule");
                    _menuPageTransition.SwitchSubMenuButtonsState(3);
                    break;

                case FootUsPage.TransitionType.DraftTeams:
                    ShowPage(pageDraftShortList.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Schedule");
                    _menuPageTransition.SwitchSubMenuButtonsState(3);
                    break;

                case FootUsPage.TransitionType.DraftRounds:
                    ShowPage(pageDraftRecap.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Schedule");
                    _menuPageTransition.SwitchSubMenuButtonsState(3);
                    break;

                // Match pages select no menu button.
                case FootUsPage.TransitionType.AutoMatch:
                    ShowPage(pageAutomaticMatch.Name, e);
                    break;

                case FootUsPage.TransitionType.MatchInteractif:
                    ShowPage(pageMatchInteractif.Name, e);
                    break;
                case FootUsPage.TransitionType.Gameplan:
                    ShowPage(pageGamePlan.Name, e);
                    _menuPageTransition.SwitchMenuButtonsState("Field");
                    _menuPageTransition.SwitchSubMenuButtonsState(2);
                    break;
                case FootUsPage.TransitionType.MatchDetail:
                    ShowPage(pageMatchDetails.Name, e);
                    break;
                // Any other type is used as an index into the sender's Names. For
                // pageGamePlanOffensive, whose list is offensive, game plan and special, a type
                // with numeric value 1 opens pageGamePlan, and a value of 3 or more is ignored
                // because Count is 3.
                default:
                    if (TransitionDic[sender.Name].Names.Count > (int)e.eTransitionType)
                    {
                        ShowPage(TransitionDic[sender.Name].Names[(int)e.eTransitionType], e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Transition de page
        /// </summary>
        /// <param name="page">Page qui lance l'event</param>
        /// <param name="args">Parametre de la transition</param>
        protected void PageTransition(FootUsPage page, FootUsPage.TransitionEventArgs args)
        {
            // Callback that every page received in Init. Any exception from the handlers or from
            // the Home check is caught and dropped here, so it never reaches the page that raised
            // the transition.
            try
            {
                // Nothing happens if no handler is subscribed.
                if (changePageHandler != null)
                {
                    changePageHandler(page, args);
                     // DEBUT HACK
                    if (page.Name.Equals("charactersProfile") && _faq.Visibility == Visibility.Hidden)
                    {
                        // Runs after a transition raised by charactersProfile while _faq is
                        // Hidden; the Collapsed value set by OnHomeClicked does not match.
                        this.Home.Visibility = System.Windows.Visibility.Visible;
                    }
                    //FIN HACK
                }
            }
            catch (Exception)
            {
            }

        }

        #endregion

        #endregion

        #region ILoading implementation management 

        /// <summary>
        /// Blocks all input by turning off hit testing on the layout root and disabling the
        /// control, while the overlay and spinner run.
        /// </summary>
        public void StartWaiting()
        {
            LayoutRoot.IsHitTestVisible = false;
            WaitPopup.Visibility = Visibility.Visible;
            opacityAnim.Begin();
            this.IsEnabled = false;
         
        }

        /// <summary>
        /// Undoes StartWaiting, except that the transition menu stays disabled while isInMatch is
        /// set.
        /// </summary>
        public void StopWaiting()
        {
            WaitPopup.Visibility = Visibility.Hidden;
            opacityAnim.Stop();
            LayoutRoot.IsHitTestVisible = true;
            this.IsEnabled = true;
            if (isInMatch)
            {
                _menuPageTransition.IsEnabled = false;
            }
        }

        /// <summary>
        /// IsVisible is also false when an ancestor is hidden, so this can return false while
        /// WaitPopup's own Visibility is Visible.
        /// </summary>
        public bool IsWaiting()
        {
            if (WaitPopup.IsVisible)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Scheduler - Next Day Management
        
        /// <summary>
        /// Returns to the profile screen. Setting SchedulerState to OFF also stops a running day:
        /// ScheduleNextDay sees it after the scheduler's next message and sends EndScheduler.
        /// </summary>
        private void OnHomeClicked(object sender, RoutedEventArgs e)
        {
            NextDay.Visibility = Visibility.Hidden;
            _faq.Visibility = Visibility.Collapsed;
            Button_EN.Visibility = Visibility.Visible;
            Button_FR.Visibility = Visibility.Visible;
            _menuPageTransition.Visibility = Visibility.Hidden;
            Home.Visibility = Visibility.Hidden;
            if(Application.Current != null)
            {
                // Application.Current can be null during shutdown.
                Application.Current.Properties["SchedulerState"] = SchedulerState.OFF;
            }
            ShowPage(charactersProfile.Name);
            _menuPageTransition.NoMenuClicked();
        }

        /// <summary>
        /// Start : Processing of Day
        /// </summary>
        private void OnNextDay(object sender, RoutedEventArgs e)
       {
            // The scheduler runs a world: with none chosen (id 0) it would end the program.
            if (Identifier.Instance.IdWorld == 0)
            {
                FootUsPage.CurrentPage.ShowMessageBox(ASK_PLAYER_SELECTION, true);
                return;
            }
            // These controls are restored in bw_RunWorkerCompleted when the worker ends with OFF.
            NextDay.IsEnabled = false;
            NextDay.Content = new LocalizedString("PROCESSING");
            LoadingManager.Instance.StartWaiting();
            LoadingBar.Visibility = Visibility.Visible;
            LoadingText.Visibility = Visibility.Visible;
            // DoWork runs ScheduleNextDay off the UI thread, while ProgressChanged and
            // RunWorkerCompleted run on the thread that called RunWorkerAsync, here the UI thread.
            BackgroundWorker bw = new BackgroundWorker();

            // specify the parameters      
            bw.WorkerSupportsCancellation = false;
            // Progress reports carry the scheduler's hour, not a percentage.
            bw.WorkerReportsProgress = true;

            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.DoWork += new DoWorkEventHandler(ScheduleNextDay);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Creates the world Identifier's IdWorld names (CharactersProfile): the scheduler's World
        /// task builds it, driven as a day is.
        /// </summary>
        public void RunWorldCreation()
        {
            // Both event arguments are null; OnNextDay reads neither.
            OnNextDay(this, null);
        }

        /// <summary>
        /// Update the progress bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Stores the hour reported by the scheduler.
            Utils.Identifier.Instance.Hour = (uint)e.ProgressPercentage;
            // On days after Friday, the 20 hours from 3 to 23 fill the bar: hour 13 gives
            // (13-3)*100/20 = 50, and hour 23 gives 100.
            if (Utils.Identifier.Instance.Day > TypeDay.Friday)
            {
                LoadingBar.Value = (((double)e.ProgressPercentage - 3) * 100 / 20);
            }
            else
            {
                // Other days span 24 hours starting at hour 3, and hours 0 to 2 come after hour 23
                // at the end of the bar. For example, hour 1 gives (1+21)*100/24 ≈ 91.7 and hour
                // 15 gives (15-3)*100/24 = 50.
                if (e.ProgressPercentage < 3)
                    LoadingBar.Value = (((double)e.ProgressPercentage + 21) * 100 / 24);
                else
                    LoadingBar.Value = (((double)e.ProgressPercentage - 3) * 100 / 24);
            }

            // Status text by hour: AI at 7, training at 15 and update at 24. Draft turns 1 and 2
            // appear at 11 and 17 on Friday and turns 3 to 7 at 12, 14, 16, 18 and 20 on SATURDAY;
            // at 20 on other days the AI roster text appears, and at 23 the match text on days
            // after Friday.
            switch (e.ProgressPercentage)
            {
                case 7:
                    LoadingText.Text = new LocalizedString("AI").LocalizedValue;
                    break;
                case 11:
                    if (Utils.Identifier.Instance.Day == TypeDay.Friday)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 1;
                    break;
                case 12:
                    if (Utils.Identifier.Instance.Day == TypeDay.SATURDAY)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 3;
                    break;
                case 14:
                    if (Utils.Identifier.Instance.Day == TypeDay.SATURDAY)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 4;
                    break;
                case 15:
                    LoadingText.Text = new LocalizedString("MENU_TRAINING").LocalizedValue;
                    break;
                case 16:
                    if (Utils.Identifier.Instance.Day == TypeDay.SATURDAY)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 5;
                    break;
                case 17:
                    if (Utils.Identifier.Instance.Day == TypeDay.Friday)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 2;
                    break;
                case 18:
                    if (Utils.Identifier.Instance.Day == TypeDay.SATURDAY)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 6;
                    break;
                case 20:
                    if (Utils.Identifier.Instance.Day == TypeDay.SATURDAY)
                        LoadingText.Text = new LocalizedString("DRAFT_TURN").LocalizedValue + " " + 7;
                    else
                        LoadingText.Text = new LocalizedString("AI_ROSTER").LocalizedValue;
                    break;
                case 23:
                    if (Utils.Identifier.Instance.Day > TypeDay.Friday)
                        LoadingText.Text = new LocalizedString("MATCH").LocalizedValue;
                    break;
                case 24:
                    LoadingText.Text = new LocalizedString("UPDATE").LocalizedValue;
                    break;
            }

            // At hour 23 of a day after Friday, the overlay is removed and pageTrainingResult is
            // shown while the menus, Home and FAQ stay disabled. isInMatch keeps the transition
            // menu disabled through later StopWaiting calls until the worker completes.
            if (e.ProgressPercentage == 23)
            {
                if (Utils.Identifier.Instance.Day > TypeDay.Friday)
                {
                    LoadingManager.Instance.StopWaiting();
                    ShowPage(pageTrainingResult.Name);
                    _menuPageTransition.IsEnabled = false;
                    Home.IsEnabled = false;
                    _faq.IsEnabled = false;
                    LoadingBar.Visibility = Visibility.Hidden;
                    LoadingText.Visibility = Visibility.Hidden;
                    isInMatch = true;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread and returns when the scheduler reports the end of the day or
        /// of a world's creation, or when the UI sets SchedulerState to OFF.
        /// </summary>
        private void ScheduleNextDay(object sender, DoWorkEventArgs e)
        {
            // Reset for each run; only the stop path sets it.
            back = false;
            // The scheduler runs inside this process on its own thread, with "World" and the world
            // id as arguments.
            string[] args = new string[2];
            args[0] = "World";
            args[1] = Identifier.Instance.IdWorld + "";
            System.Threading.Thread scheduler = new System.Threading.Thread(() => ShadowScheduler.Program.Main(args))
            {
                Name = "Scheduler"
            };
            scheduler.Start();

            // The pipe is local ("." is this machine) and is served by the scheduler thread.
            NamedPipeClientStream stream =  new NamedPipeClientStream
            (
                ".", 
                "ClientSchedulerPipe",
                PipeDirection.InOut, 
                PipeOptions.None
            );
            
            // Any state other than OFF, AUTOMATCH or PLAYMATCH, including CONNECT, is answered
            // with "Received" in the loop below.
            Application.Current.Properties["SchedulerState"] = SchedulerState.CONNECT;
            
            // Connect has no timeout and blocks until the scheduler's pipe server is available.
            stream.Connect();
            
            StreamString ss = new StreamString(stream); 
            // "NextStep" is the first request. The scheduler then sends back either an hour
            // number, "SameHour", or "NewDay" ("World Creation Complete !" once it created a world).
            ss.WriteString("NextStep");
            
            string wrap = ss.ReadString();
            // One reply is sent per message read, chosen by the current SchedulerState; AUTOMATCH
            // and PLAYMATCH are each answered once and then reset to CONNECT.
            while (wrap != "NewDay" && wrap != WORLD_CREATION_COMPLETE)
            {
                // Stop path, also taken when the application is gone: it ends the scheduler, marks
                // the result OFF and sets back so completion skips the day advance. The hour just
                // read is not reported.
                if (Application.Current == null || (SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.OFF)
                {
                    ss.WriteString("EndScheduler");
                    e.Result = SchedulerState.OFF;
                    back = true;
                    break;
                }
                else if ((SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.AUTOMATCH)
                {
                    ss.WriteString("PlayMatch");
                    Application.Current.Properties["SchedulerState"] = SchedulerState.CONNECT;
                }
                else if ((SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.PLAYMATCH)
                {
                    // Sends the user's team id, e.g. "PlayTeam=12" for team 12.
                    ss.WriteString("PlayTeam=" + Utils.Identifier.Instance.IdTeam.ToString());
                    Application.Current.Properties["SchedulerState"] = SchedulerState.CONNECT;
                }
                else
                {
                    ss.WriteString("Received");
                }

                // Every message other than "SameHour", "NewDay" and the end of a world's creation
                // must be a plain integer hour,
                // because int.Parse throws on anything else and the exception ends the worker.
                // ReportProgress marshals the hour to bw_ProgressChanged on the UI thread.
                if (!wrap.Equals("SameHour"))
                {
                    (sender as BackgroundWorker).ReportProgress(int.Parse(wrap));
                }

                wrap = ss.ReadString();
            }

            // The stream is closed on both the stop path and the end path.
            stream.Close();

            // An end message also gives OFF, so both exits complete with OFF.
            if (wrap.Equals("NewDay") || wrap.Equals(WORLD_CREATION_COMPLETE))
            {
                e.Result = SchedulerState.OFF;
            }
            // Writes the final state back for the UI, unless the application is gone.
            if(Application.Current != null)
            {
                Application.Current.Properties["SchedulerState"] = e.Result;
            }
        }

        /// <summary>
        /// Called once by each post-day update callback. With m_MaxNbrWaitingTask at 2, the second
        /// call removes the overlay and resets the count to 0 for the next day.
        /// </summary>
        public void TryToCompleteTasks()
        {
            ++m_NbrCompletedTask;
            if (m_NbrCompletedTask >= m_MaxNbrWaitingTask)
            {
                OnAllTaskBeforeDayDone();
                m_NbrCompletedTask = 0;
            }
        }

        /// <summary>
        /// Shows the current page again once all updates are in.
        /// </summary>
        public void OnAllTaskBeforeDayDone()
        {
            LoadingManager.Instance.StopWaiting();
            FootUsPage.CurrentPage.Show();
        }

        /// <summary>
        /// Callback of background worker to indicate that treatment is ended
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SchedulerState state = (SchedulerState)e.Result;
            
            // All UI restoration below happens only for the OFF result.
            if (state == SchedulerState.OFF)
            {
                NextDay.Content = new LocalizedString("NEXT_DAY").LocalizedValue;
                Home.Content = new LocalizedString("BACK").LocalizedValue;
                NextDay.IsEnabled = true;

                isInMatch = false;
                _menuPageTransition.IsEnabled = true;
                Home.IsEnabled = true;
                _faq.IsEnabled = true;
                LoadingBar.Value = 0;
                LoadingText.Text = "";
                LoadingBar.Visibility = Visibility.Hidden;
                LoadingText.Visibility = Visibility.Hidden;

                #region Reset data
                
                // Identifier data is reset on both the stop path and the end path, before any
                // reload.
                Identifier.Instance.ResetData(false);
                #endregion
                
                // On the stop path nothing is reloaded and the day stays unchanged.
                if (!back)
                {
                    #region Update Datas
                    // Reloads the world with this control as argument; its Completed event also
                    // reads the team's matches, as wired in the constructor.
                    this.charactersProfile.worldConnection.DoWork(Utils.Identifier.Instance.IdWorld, false,this);
                    this.pageAutomaticMatch.NextWeek.IsEnabled = true;
                    pageAutomaticMatch.NextWeek.Content = new LocalizedString("OK");
                    this.pageAutomaticMatch.matchProgress.Value = 20;
                    VisualStateManager.GoToState(this.pageAutomaticMatch.matchProgress, "Finished", true);
                    this.pageAutomaticMatch.progressText.Text = new LocalizedString("COMPLETE").LocalizedValue;

                    #region Update Day && Hour

                    // The day advances by one step through the TypeDay sequence. After D27 it
                    // wraps to Monday, the next season's first day, as the scheduler does.
                    if (Identifier.Instance.Day != Server.Sql.TypeDay.D27)
                        Identifier.Instance.Day++;
                    else
                        Identifier.Instance.Day = Server.Sql.TypeDay.Monday;

                    // Update Calendar
                    Identifier.Instance.CalendarBox.UpdateDay((UInt16)Identifier.Instance.Day, Identifier.Instance.Hour);

                    // Rebuilds the to-do menu for the new day.
                    Identifier.Instance.MenuTodoRetractileView.Init();
                    #endregion

                    #region Update Binding Commands (Can Execute)
                    // Makes WPF re-query CanExecute on bound commands so enabled states reflect
                    // the new day's data.
                    CommandManager.InvalidateRequerySuggested();
                    #endregion


                    #region Update common structs
	                    // Matched by the StopWaiting in OnAllTaskBeforeDayDone, which runs once
	                    // both callbacks below have reported.
	                    LoadingManager.Instance.StartWaiting();
	                    
	                    #region ScoutedPlayerList Common
	                    {
	                        // Each callback ignores its argument, the list or the error, and only
	                        // counts toward m_MaxNbrWaitingTask.
	                        ScoutListCommon.Instance.GetScoutedPlayerList(this.OnScoutListCommonUpdate, true);
	                    }
	                    #endregion
	                    #region ChampionshipList Common
	                    {
	                        ChampionshipCommon.Instance.UpdateDictionary(this.OnChampionshipUpdated);
	                    }
	                    #endregion
                    #endregion
                    #region Update user interface
                    App app = Application.Current as App;
                    // Redisplays the current page right away, while the overlay is still shown
                    // until the updates end.
                    app.ShowCurrentPage();

                    #endregion

                    #endregion
                }
            }
        }

        public void OnScoutListCommonUpdate(ObservableCollection<ScoutListCommon.ScoutedPlayer> list)
        {
            TryToCompleteTasks();
        }

        /// <summary>
        /// Counts even when Error is set, so a failed update still lets the overlay close.
        /// </summary>
        public void OnChampionshipUpdated(Exception Error)
        {
            TryToCompleteTasks();
        }
        #endregion #
    }
}
