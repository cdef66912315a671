/*
 * Base page for the client's screens. It keeps the page last shown in CurrentPage, records visits
 * and shows a tutorial on Show, and sends navigation requests as TransitionType values to a
 * Transition delegate. Init must run before any dialog or navigation call, since it supplies that
 * delegate, the DialBox and the controls to grey out. Each dialog method stores an enableMenu
 * flag, disables the page and those controls, and then hands CancelDialbox to the DialBox as a
 * callback. CancelDialbox re-enables them according to the stored flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Client.PageControls.Tutorial;
using Client.Utils;
using Client.Pages.GamePlan;
using Client.Pages.Roster;
using Client.Pages.Training;

namespace Client
{
    public class FootUsPage : UserControl
    {
        /// <summary>
        /// RoutedDoTransition looks these members up by name as strings; the numbered TransitionN
        /// members name no screen here, and Team maps its buttons to Transition1 through
        /// Transition4.
        /// </summary>
        public enum TransitionType : int
        {
            Transition1,            //0
            Transition2,            //1
            Transition3,            //2
            Transition4,            //3
            Transition5,            //4
            Transition6,            //5
            Transition7,            //6
            Transition8,            //7
            Transition9,            //8
            Transition10,           //9
            Transition11,           //10
            Transition12,           //11
            Transition13,           //12
            Transition14,           //13
            Transition15,           //14

            Home,                   //15

            Menu1,                  //16 
            Menu2,                  //17
            Menu3,                  //18

            TodoList,               //19

            ErrorCom,               //20
            Menu4,
            Menu5,
            Menu6,

            Team,

            Roster,

            Finances,

            Training,

            Gameplan,

            Recruitment,

            Scout,

            Injuries,

            Field,

            League,

            Standings,

            Schedule,

            Stats,

            TeamStats,

            DraftPlayers,

            DraftTeams,

            DraftRounds,

            AutoMatch,
            MatchInteractif,
            MatchDetail,
        }

        /// <summary>
        /// Show sets this, and Hide clears it only when the hidden page is still the current one,
        /// so hiding a page that was already replaced leaves the newer page in place.
        /// </summary>
        public static FootUsPage CurrentPage { get; private set; }
        private DialBox _dialBox;
        private Transition _transitionFunc;
        /// <summary>
        /// Init fills this with every enum member under its own name, e.g. "Home" maps to
        /// TransitionType.Home.
        /// </summary>
        public Dictionary<string, TransitionType> transitionTypeByString = new Dictionary<string, TransitionType>();
        private List<UserControl> _controlsToDisable;

        /// <summary>
        /// Each dialog call stores this and Enable reads it when the dialog closes: false keeps the
        /// menu controls disabled and re-enables only the page.
        /// </summary>
        private bool enableMenu;
      
        public FootUsPage()
            : base()
        {
            // Stores the page's current Content in the localization library's attached
            // ControlContent property.
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so Init may run only once per page instance.
        /// </summary>
        public void Init(Transition transition, DialBox dialBox, List<UserControl> toDisable)
        {
            foreach (TransitionType t in Enum.GetValues(typeof(TransitionType)))
            {
                transitionTypeByString.Add(Enum.GetName(typeof(TransitionType), t), t);
            }
            
            _transitionFunc = transition;
            _dialBox = dialBox;
            _controlsToDisable = toDisable;
            IsInitialized = true;
        }

        public Grid GetLayoutRoot()
        {
            // Null when no element named LayoutRoot exists or when it is not a Grid.
            return this.FindName("LayoutRoot") as Grid;
        }

        public virtual void Show()
        {
            CurrentPage = this;
            this.Visibility = Visibility.Visible;
            ShowTutorial();

            // Marks four page types as visited in a cookie; other page types set none.
            if (this is GamePlan)
            {
                CookieHandler.Instance.SetCookie("GamePlanPage", "visited");
            }

            if (this is RosterMyTeam)
            {
                CookieHandler.Instance.SetCookie("RosterMyTeamPage", "visited");
            }

            if (this is Training)
            {
                CookieHandler.Instance.SetCookie("TrainingPage", "visited");
            }

            if (this is Shop)
            {
                CookieHandler.Instance.SetCookie("ShopPage", "visited");
            }
        }

        public virtual void ShowTutorial()
        {
            // The tutorial is chosen by the runtime type name, so a subclass such as Team passes
            // "Team".
            string pageName = this.GetType().Name;
            TutorialItem.Instance.Show(pageName);
        }

        public virtual void Hide()
        {
            if (CurrentPage == this)
            {
                CurrentPage = null;
            }

            this.Visibility = Visibility.Collapsed;
        }
        
        private void Enable()
        {
            // Menu controls come back only if the dialog that closed was opened with enable true;
            // the page itself is always re-enabled.
            if (_controlsToDisable != null && enableMenu)
            {
                foreach (UserControl control in _controlsToDisable)
                    control.IsEnabled = true;
            }

            this.IsEnabled = true;
        }

        private void Disable()
        {
            if (_controlsToDisable != null)
            {
                foreach (UserControl control in _controlsToDisable)
                    control.IsEnabled = false;
            }

            this.IsEnabled = false;
        }

        /// <summary>
        /// True once Init has received a non-null DialBox; the Show dialog methods below use the
        /// box directly.
        /// </summary>
        public bool IsDialbox()
        {
            if (_dialBox != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Example: ShowPlayerSummary(7, false) disables the page and the menu; when the summary
        /// closes through CancelDialbox, only the page is enabled again.
        /// </summary>
        public void ShowPlayerSummary(ulong IdPlayer, bool enable = true)
        {
            enableMenu = enable;

            Disable();
            _dialBox.PlayerSummary(IdPlayer, CancelDialbox);
        }
        public void ShowPlayerSummary(ulong IdPlayer, DialBox.ExitPlayerSummary exit, bool enable = true)
        {
            enableMenu = enable;

            Disable();
            _dialBox.PlayerSummary(IdPlayer, CancelDialbox, exit);
        }

        public void ShowTeamSheet(ulong IdTeam, bool enable = true)
        {
            enableMenu = enable;

            Disable();
            _dialBox.TeamSheet(IdTeam, CancelDialbox);
        }

        public void ShowMessageBox(string text, Boolean enable = true)
        {
            enableMenu = enable;

            Disable();

            // These two codes also stop the loading indicator and send the current page to the
            // ErrorCom transition before the OK box is shown; both callbacks are CancelDialbox.
            if (text == "ERROR_COM" || text == "ERROR_ACCESS_DENIED")
            {
                LoadingManager.Instance.StopWaiting();
                CurrentPage.DoTransition(TransitionType.ErrorCom);
            }

            _dialBox.MessageBox(text, DialBox.Buttons.OK, CancelDialbox, CancelDialbox);
        }

        public void ShowMessageBox(DialBox.Buttons buttons, string text, DialBox.DialBoxChoice OkCallBack, Boolean enable = true)
        {
            enableMenu = enable;

            Disable();

            // The caller's OkCallBack takes the place that the one-text overload fills with
            // CancelDialbox.
            _dialBox.MessageBox(text, buttons, OkCallBack, CancelDialbox);
        }

        public void ShowChoiceBox(DialBox.Buttons buttons, string text, DialBox.DialBoxChoice OkCallBack, DialBox.DialBoxChoice Ok2CallBack, Boolean enable = true)
        {
            enableMenu = enable;

            Disable();

            // Two caller callbacks serve the two choices, and CancelDialbox is passed as the last
            // one.
            _dialBox.MessageBox(text, buttons, OkCallBack, Ok2CallBack, CancelDialbox);
        }

        public void ShowDialBoxCustom(DialUserControl newBox, Boolean enable = true)
        {
            enableMenu = enable;

            Disable();

            _dialBox.SetCurrentBox(newBox, CancelDialbox);
        }

        public void HideCurrentDialBox()
        {
            // Only hides the box; unlike CancelDialbox, it does not re-enable the page or the menu
            // controls.
            _dialBox.Hide();
        }
        
        public void CancelDialbox()
        {
            // Re-enables only when FocusOnDialbox returns false; otherwise everything stays
            // disabled.
            if (!_dialBox.FocusOnDialbox())
            {
                Enable();
            }
        }

        public void DoTransition(TransitionType t)
        {
            // Before Init no delegate is set, so the request is dropped silently.
            if (_transitionFunc != null)
                _transitionFunc(this, new TransitionEventArgs(t));
        }
        public void DoTransition(TransitionType t, DependencyProperty dependencyProperty, object dependencyValue)
        {
            if (_transitionFunc != null)
                _transitionFunc(this, new TransitionEventArgs(t, dependencyProperty, dependencyValue));
        }

        /// <summary>
        /// The dependency property and its value travel with the transition to the target page;
        /// only this overload sets PageName.
        /// </summary>
        public void DoTransition(TransitionType t, string pageName, DependencyProperty dependencyProperty, object dependencyValue)
        {
            if (_transitionFunc != null)
                _transitionFunc(this, new TransitionEventArgs(t, pageName, dependencyProperty, dependencyValue));
        }

        public void RoutedDoTransition(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // The command parameter's text must match an enum member name exactly; any other
            // string is ignored.
            string typeString = e.Parameter.ToString();
            if (transitionTypeByString.ContainsKey(typeString))
            {
                DoTransition(transitionTypeByString[typeString]);
            }
        }

        public delegate void Transition(FootUsPage page, TransitionEventArgs args);

        /// <summary>
        /// Carries the requested transition; any member a constructor does not take is left null.
        /// </summary>
        public class TransitionEventArgs : EventArgs
        {
            public FootUsPage.TransitionType eTransitionType { get; set; }
            public DependencyProperty DependencyProperty { get; private set; }
            public object DependencyValue { get; private set; }
            public string PageName { get; private set; }

            public TransitionEventArgs(FootUsPage.TransitionType transitionType)
            {
                this.eTransitionType = transitionType;
                this.DependencyProperty = null;
                this.DependencyValue = null;
                this.PageName = null;
            }

            public TransitionEventArgs(FootUsPage.TransitionType transitionType, DependencyProperty dependencyProperty, object dependencyValue)
            {
                this.eTransitionType = transitionType;
                this.DependencyProperty = dependencyProperty;
                this.DependencyValue = dependencyValue;
                this.PageName = null;
            }

            public TransitionEventArgs(FootUsPage.TransitionType transitionType, string pageName, DependencyProperty dependencyProperty, object dependencyValue)
            {
                this.eTransitionType = transitionType;
                this.DependencyProperty = dependencyProperty;
                this.DependencyValue = dependencyValue;
                this.PageName = pageName;
            }
        }
    }
}
