/*
 * Plays back a recorded football match and keeps the 3D field, the 2D field, the play list, the
 * score and the clock in step with it. Setting SqlStatMatch hands the match to the view. The
 * view's property changes, handled in ReplayView_PropertyChanged, load team players, switch games
 * and redraw each frame. The view's update timer calls DTUpdate_Tick, which turns elapsed wall
 * time into 20 ms steps and advances FrameIndex while playing. At the last frame of a game it
 * holds for c_WaitNextGameSeconds, then FinishGamePlayback moves to the next game in full-match
 * mode. Show loads the engine and Hide releases it, and InitDone recolors the helmets and fields
 * with the team colors.
 */
namespace Client
{
    using System;
    using Client.ReplayTools;
    using Client.ImageNS;
    using System.IO;   
    using System.Text;
    using System.Linq;
    using System.Windows;
    using System.Diagnostics;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Documents;
    using System.Windows.Resources;
    using System.Windows.Threading;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Documents.Serialization;
    using System.Windows.Media.Effects;

    using Server.Sql;
    using Server.Sql.Object;

    using Client.Utils;
    using Client.DataView;
    using Client.SpriteAnimation;
    
    using SLReplay;
    using System.Reflection;

    /// <summary>
    /// Page for reading a replay
    /// </summary>
    public partial class Replay : FootUsPage
    {
        #region Class Data Members
        #region Field

        /// <summary>
        /// Set or gets if we are in Full Match PlayBack mode
        /// </summary>
        private bool m_bIsFullMatchPlayBack { get; set; }

        #endregion
        #region Dependency Property

        /// <summary>
        /// Holds the match statistics for the page, with null as the default. Each change runs
        /// OnSqlStatMatchChanged, which copies the new value to the data view.
        /// </summary>
        public static readonly DependencyProperty SqlStatMatchProperty =DependencyProperty.Register(
            "SqlStatMatch", typeof(SqlStatMatch), typeof(Replay),
            new PropertyMetadata(null, OnSqlStatMatchChanged));

        #endregion
        #region Event

        /// <summary>
        /// Thereshold reached event.
        /// </summary>
        public class ThresholdReachedEventArgs : EventArgs
        {
        }

        #endregion
        #region Properties
        /// <summary>
        /// The storyboard comes from the 2D field and can be null, so every Animation_* handler
        /// checks it before calling it.
        /// </summary>
        public Storyboard GameStoryBoard => m_TwoDField.GameStoryBoard;

        /// <summary>
        /// Data view of the page.
        /// </summary>
        public ReplayView View => Resources["ReplayViewDS"] as ReplayView;

        /// <summary>
        ///  Check if the playbakck is a full match or not
        /// </summary>
        public bool IsFullMatchPlayBack()
        {
            // Read from the playback controls on each call, so FinishGamePlayback follows the
            // current state of the full-match toggle.
            return this.PlayBackControls.PlayFullMatch();
        }
        #region DepdendencyProperty PlayedSqlMatch Accessor

        /// <summary>
        /// Gets or sets the SqlStatMatch property.
        /// </summary>
        public SqlStatMatch SqlStatMatch
        {
            get { return (SqlStatMatch)GetValue(SqlStatMatchProperty); }
            set { SetValue(SqlStatMatchProperty, value); }
        }

        /// <summary>
        /// Forwards the new match statistics to the data view.
        /// </summary>
        /// <param name="o">The replay page.</param>
        /// <param name="e">The change arguments.</param>
         private static void OnSqlStatMatchChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // With the "as" cast, an owner that is not a Replay page is ignored instead of
            // throwing.
            Replay pl = o as Replay;
            if (pl != null)
            {
                // Null is forwarded too, as when Hide clears the property.
                pl.View.SqlStatMatch = (SqlStatMatch)e.NewValue;
            }
        }

        #endregion

        #region Structure
        /// <summary>
        /// Represents min and max of a names.
        /// </summary>
        struct MinMaxNames
        {
            /// <summary>
            /// GetMinMaxNames stores the shorter name in _min and the other one in _max.
            /// </summary>
            public string _min;
            public string _max;
        }

        /// <summary>
        /// Represents a time.
        /// </summary>
        struct TimeStruct
        {
            /// <summary>
            /// Filled by ToTime, and each part is truncated to a whole number.
            /// </summary>
            public short _hours;
            public short _minutes;
            public short _seconds;
        }

        #endregion

        #endregion
        #endregion
        #region Class Method

        /// <summary>
        /// Set team names on 3D field.
        /// </summary>
        private void SetTeamNameOnField()
        {
            // Only the first name is checked, but both names are passed to the 3D sprite field.
            if (View.TeamName0 != null)
            {
                this.m_ThreeDField.SpriteField.SetTeamNameAndCity(View.TeamName0, View.TeamName1);
            }
        }

        #endregion
        #region Class Member

        /// <summary>
        /// Indicates if the 3D field is displayed
        /// </summary>
        public bool m_lookingAtThreeD = true;
        /// <summary>
        /// True while the MatchInfos panel is shown and the replay list is hidden.
        /// SwitchInfoDisplay toggles it, and UpdateText reads it to label the rosters button.
        /// </summary>
        public bool m_lookingAtRosters = true;

        /// <summary>
        /// Set by Show and cleared by Hide, so Hide tears down the playback only after a Show.
        /// </summary>
        private bool m_bReplayDisplayed;
        private bool m_showingTeamNames = true;
        /// <summary>
        /// Number of seconds the last frame of a game is held, checked in DTUpdate_Tick against
        /// m_waitStopWatch.
        /// </summary>
        public const float c_WaitNextGameSeconds = 2.0f; // Durée pour terminer un match
        /// <summary>
        /// This flag and m_teamBLoaded are set when the view reports each team's players. Players
        /// go to the 3D field only once both are set. A game or match change clears them.
        /// </summary>
        private bool m_teamALoaded;
        private bool m_teamBLoaded;
        /// <summary>
        /// Milliseconds carried from one tick to the next and used up in 20 ms steps by
        /// DTUpdate_Tick.
        /// </summary>
        private int _accUpdateTimeMs;
        /// <summary>
        /// True while the end-of-game wait runs, so the stopwatch restarts only once for each game
        /// end.
        /// </summary>
        private bool m_startedWaiting;
        /// <summary>
        /// Lets UpdateText run the ToVisible state only the first time.
        /// </summary>
        private bool m_bIsScoreShowing;

        /// <summary>
        /// Time used for DT computing
        /// </summary>
        System.DateTime t0 = new System.DateTime(2001, 1, 1);
        /// <summary>
        /// t0 holds the time of the previous tick and DTUpdate_Start resets it. t holds the current
        /// tick time inside DTUpdate_Tick.
        /// </summary>
        System.DateTime t = System.DateTime.Now;
        /// <summary>
        /// StopWatch used for Waiting at End Of Game 
        /// </summary>
        Stopwatch m_waitStopWatch = new Stopwatch();

        #endregion
        /// <summary>
        /// Duration of a quarter in the replay
        /// </summary>
        readonly int m_quarterDurationInSecond = 15 * 60;

        #region Constructor

        /// <summary>
        /// Replay Constructor.
        /// </summary>
        public Replay()
        {
            // Must run first, because View is read from the page resources and the fields, list
            // and controls are XAML elements.
            InitializeComponent();
            View.PropertyChanged += ReplayView_PropertyChanged;
            // Picking a game in the list sets View.CurrentGameReplay, which comes back as a
            // "CurrentGameReplay" property change.
            _gameReplayList.SelectedGameChanged += SelectedGameChanged;
            SetTeamNameOnField();
            // Subscribed once for the page's lifetime. Each tick of the view's timer may advance
            // playback.
            View.CustomReplayManager.DTUpdate.Tick += DTUpdate_Tick;
            View.InitStart += View_InitStart;
            // InitStart clears the list's match. InitDone recolors the helmets and the fields.
            View.InitDone += View_InitDone;

            //Create the Manager of GameTextEvent
            GameEventTextManager.Create(this);
        }

        #endregion

        #region Function

        /// <summary>
        /// Method used to show action text in the Match Comment and in the List of Actions
        /// </summary>
        /// <param name="text"> action text to show in Match comment </param>
        public void ShowActionText(string text)
        {
            // The text is animated by the event text manager and also placed in the match comment
            // box.
            GameEventTextManager.StartTextAnim(text);
            MatchComment.Text = text;
        }
        /// <summary>
        /// Tears down playback only if Show displayed a replay, then always hides the base page.
        /// </summary>
        public override void Hide()
        {
            if (m_bReplayDisplayed)
            {
                // Through the page's property, which passes it on to the view, so that the same
                // match handed in again is seen as a change and loaded.
                SqlStatMatch = null;

                // Pending sends the next CurrentGameReplay change down the branch that rebinds the
                // fields and restarts the timer.
                View.CustomReplayManager.PlaybackState = ReplayTools.ReplayManager.PlaybackStates.Pending;
                this.FinishGamePlayback();

                // Releases the factory instance and the 3D field. Show loads the engine again with
                // LoadEngine.
                PrinoBex.Factory.GetInstance().Release();
                m_ThreeDField.Release();

                // The clock label goes back to its start value, and UpdateText rewrites it from
                // the replay state on each frame.
                m_TimeText.Text = String.Format("1ST QUARTER 15:00");

                m_bReplayDisplayed = false;

                //reset gameReplayList to first quarter
                _gameReplayList.DisplayFirstQuarter();
            }
            base.Hide();
        }

        public override void Show()
        {
            // The view and the playback controls are reset before the base page is shown. The
            // engine is loaded after that.
            View.Init(); 
            this.PlayBackControls.Init(true);
            base.Show();
            m_ThreeDField.LoadEngine();
            m_bReplayDisplayed = true;

            // This page uses the replay controls, so the live-match controls are hidden.
            PlayBackControls.LiveMatchInterface.Visibility = Visibility.Hidden;
            PlayBackControls.ReplayInterface.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rewinds the slider to 0 and sets its range to the last key frame index of the ball. For
        /// example, 301 key frames give a FrameCount of 300. A null game keeps the previous
        /// FrameCount.
        /// </summary>
        private void SelectedGameChanged(object sender, ReplayList.SelectedGameChangedEventArgs e)
        {
            View.CurrentGameReplay = e.GameReplay;
            this.PlayBackControls.FrameIndex = 0;
            if (e.GameReplay != null)
            {
                this.PlayBackControls.FrameCount = ((SLReplay.GameReplay)e.GameReplay).BallReplay.KeyFrames.Count - 1;
            }
        }

        private void View_InitStart(object sender, EventArgs e)
        {
            // Clears the list's match so no games from the previous match stay listed during init.
            this._gameReplayList.MatchReplay = null;
        }

        private void View_InitDone(object sender, EventArgs e)
        {
            // The helmets are recolored before the field colors are set, so the teams hold their
            // new textures.
            ChangeHelmetsColors();

            // The colors are computed once per init. On the first load they set up the 3D field's
            // team dictionaries. On later loads they replace the colors, and the event text
            // manager is reset as well.
            TeamsColors teamColors = TeamsColors.ComputeTeamsColors(View);
            if (!m_ThreeDField.AreTeamsDictionnariesIntialised())
            {
                m_ThreeDField.InitTeamsColors(teamColors.m_teamAColors.primary, teamColors.m_teamAColors.secondary, teamColors.m_teamBColors.primary, teamColors.m_teamBColors.secondary);
            }
            else
            {
                GameEventTextManager.Reset();
                m_ThreeDField.ChangeTeamsColors(teamColors.m_teamAColors.primary, teamColors.m_teamAColors.secondary, teamColors.m_teamBColors.primary, teamColors.m_teamBColors.secondary);
            }

            this._gameReplayList.UpdateInterface();
            // If init ends in 2D mode, SwitchFields sets m_lookingAtThreeD back to true and goes
            // to the Switch3d state.
            if (!m_lookingAtThreeD)
            {
                this.SwitchFields();
            }
        }

        /// <summary>
        /// Splits a packed 32-bit color. BitConverter uses machine byte order, which is
        /// little-endian on usual Windows hardware, so byte 3 is the highest. For example,
        /// 0x80FF4020 gives A=0x80, R=0xFF, G=0x40, B=0x20.
        /// </summary>
        System.Windows.Media.Color ComputePrimaryColor(uint color)
        {
            byte[] colorBytes = BitConverter.GetBytes(color);
            return System.Windows.Media.Color.FromArgb(colorBytes[3], colorBytes[2], colorBytes[1], colorBytes[0]);
        }

        /// <summary>
        /// Builds the home team's helmet texture recolored with its two colors and stores it on the
        /// team. ChangeHelmetColorVisitor does the same for the visitor team.
        /// </summary>
        void ChangeHelmetColorLocal()
        {
            // Both colors must be set, because Value on a null nullable throws
            // InvalidOperationException.
            System.Windows.Media.Color primaryColor = ComputePrimaryColor(View.TeamLocal.sqlTeam.ColorPrimary.Value);
            System.Windows.Media.Color secondaryColor = ComputePrimaryColor(View.TeamLocal.sqlTeam.ColorSecondary.Value);

            //Load the zip
            using (Stream zipResourceStream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
            {
                // The helmet picture is read from the application's resources through a relative
                // pack URI.
                Uri helmetResourceUri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                System.Windows.Resources.StreamResourceInfo streamResource = Application.GetResourceStream(helmetResourceUri);
                Stream helmetStream = streamResource.Stream;

                int bmpWidth = 256;
                int bmpHeight = 256;
                // Four bytes per pixel: 256 * 256 * 4 = 262144 bytes.
                int bytesNb = bmpWidth * bmpHeight * 4;
                byte[] texturePIXEL = new byte[bytesNb];
                
                //Get les pixels of the picture
                helmetStream.Seek(0, SeekOrigin.Begin);
                // Bytes the read does not fill keep their zero value in the array.
                helmetStream.Read(texturePIXEL, 0, bytesNb);

                EditableImage newTexture = new EditableImage(bmpWidth, bmpHeight);

                for (int j = 0; j < bmpHeight; ++j)
                    for (int i = 0; i < bmpWidth; ++i)
                    {
                        // Byte offset of pixel (i, j) in row-major order. For example, i=2, j=1
                        // gives (256 + 2) * 4 = 1032.
                        int k = (j * bmpWidth + i) * 4;
                        // The four bytes are read in A, R, G, B order.
                        System.Windows.Media.Color pixel = System.Windows.Media.Color.FromArgb(texturePIXEL[k], texturePIXEL[k + 1], texturePIXEL[k + 2], texturePIXEL[k + 3]);

                        // This fixed key color and the adapt flag go, with the team's two colors,
                        // to ChangePixelColor, which returns the pixel to write.
                        int keyR = 105;
                        int keyG = 135;
                        int keyB = 225;
                        int keyA = 255;
                        bool adapt = false;
                        //Change the pixel
                        System.Windows.Media.Color newPixel = StaticSpritePlayer.Instance.ChangePixelColor(pixel, keyR, keyG, keyB, keyA, primaryColor, secondaryColor, adapt);

                        newTexture.SetPixel(i, j, newPixel);
                    }

                // With OnLoad caching, the whole image is decoded into memory at EndInit, so the
                // bitmap does not depend on the stream afterwards.
                BitmapImage imageSourceForImage1 = new BitmapImage();
                imageSourceForImage1.BeginInit();
                imageSourceForImage1.CacheOption = BitmapCacheOption.OnLoad;
                imageSourceForImage1.StreamSource = newTexture.GetStream();
                imageSourceForImage1.EndInit();
                // The new texture replaces the team's Helmet image.
                View.TeamLocal.sqlTeam.Helmet = imageSourceForImage1;
            }
        }

        /// <summary>
        /// Same steps as ChangeHelmetColorLocal, applied to the visitor team's colors and helmet.
        /// </summary>
        void ChangeHelmetColorVisitor()
        {
            // Value throws if either visitor color is null.
            System.Windows.Media.Color primaryColor = ComputePrimaryColor(View.TeamVisitor.sqlTeam.ColorPrimary.Value);
            System.Windows.Media.Color secondaryColor = ComputePrimaryColor(View.TeamVisitor.sqlTeam.ColorSecondary.Value);

            //Load the zip
            using (Stream zipResourceStream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
            {
                Uri helmetResourceUri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                System.Windows.Resources.StreamResourceInfo streamResource = Application.GetResourceStream(helmetResourceUri);
                Stream helmetStream = streamResource.Stream;

                int bmpWidth = 256;
                int bmpHeight = 256;
                int bytesNb = bmpWidth * bmpHeight * 4;
                byte[] texturePIXEL = new byte[bytesNb];
                
                //Get les pixels of the picture
                helmetStream.Seek(0, SeekOrigin.Begin);
                helmetStream.Read(texturePIXEL, 0, bytesNb);

                EditableImage newTexture = new EditableImage(bmpWidth, bmpHeight);

                for (int j = 0; j < bmpHeight; ++j)
                    for (int i = 0; i < bmpWidth; ++i)
                    {
                        // Same row-major offset as in the home team version, four bytes per pixel.
                        int k = (j * bmpWidth + i) * 4;
                        System.Windows.Media.Color pixel = System.Windows.Media.Color.FromArgb(texturePIXEL[k], texturePIXEL[k + 1], texturePIXEL[k + 2], texturePIXEL[k + 3]);

                        int keyR = 105;
                        int keyG = 135;
                        int keyB = 225;
                        int keyA = 255;
                        bool adapt = false;
                        //Change the pixel
                        System.Windows.Media.Color newPixel = StaticSpritePlayer.Instance.ChangePixelColor(pixel, keyR, keyG, keyB, keyA, primaryColor, secondaryColor, adapt);

                        newTexture.SetPixel(i, j, newPixel);
                    }

                BitmapImage imageSourceForImage1 = new BitmapImage();
                imageSourceForImage1.BeginInit();
                imageSourceForImage1.CacheOption = BitmapCacheOption.OnLoad;
                imageSourceForImage1.StreamSource = newTexture.GetStream();
                imageSourceForImage1.EndInit();
                // The recolored texture becomes the visitor team's Helmet.
                View.TeamVisitor.sqlTeam.Helmet = imageSourceForImage1;
            }
        }

        /// <summary>
        /// Home team first, then the visitor team. View_InitDone calls this before the field colors
        /// are computed.
        /// </summary>
        void ChangeHelmetsColors()
        {
            ChangeHelmetColorLocal();
            ChangeHelmetColorVisitor();
        }

        /// <summary>
        /// Drives the page from the view's property changes: team loading, game change, frame
        /// change and match change.
        /// </summary>
        void ReplayView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PlayerTeam0ForCurrentGame":
                    // Whichever team arrives second pushes both player lists to the 3D field, so
                    // the order of arrival does not matter.
                    m_teamALoaded = true;
                    if (!m_teamBLoaded)
                        return;
                    m_ThreeDField.SetSqlTeamsPlayers(View.PlayerTeam0, View.PlayerTeam1);
                    break;
                
                case "PlayerTeam1ForCurrentGame":
                    m_teamBLoaded = true;
                    if (!m_teamALoaded)
                        return;
                    m_ThreeDField.SetSqlTeamsPlayers(View.PlayerTeam0, View.PlayerTeam1);
                    break;

                // A new game clears both loaded flags, so the players for this game must arrive
                // again.
                case "CurrentGameReplay":  //Change game
                    {
                        m_teamALoaded = false;
                        m_teamBLoaded = false;
                        if (View.CurrentGameReplay == null)
                            return;

                        // In the Pending state (first game after a load or a Hide), the replay is
                        // bound without players, which come later through the loaded flags. The
                        // timer interval is taken from dtInSeconds and the timer starts.
                        if (View.CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Pending)
                        {
                            m_ThreeDField.SetTeamsReplay(View.CurrentGameReplay, false);
                            this.View.CustomReplayManager.DTUpdate.Interval = TimeSpan.FromSeconds(this.View.dtInSeconds);
                            this.View.CustomReplayManager.DTUpdate.Start();
                            this.DTUpdate_Start();
                            m_TwoDField.UpdateWithGameReplay(View.CurrentGameReplay);
                            StartCurrentPlayText();
                            // The score is shown from the view's current scores for each team.
                            m_ScoreText.Text = View.m_teamACurrentScore + " - " + View.m_teamBCurrentScore;
                        }
                        else
                        {
                            // If a game changes while playback runs or is paused, playback is
                            // forced to Playing. When paused, the controls first switch their
                            // display from pause to play.
                            if (View.CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Pausing)
                            {
                                PlayBackControls.ManualDisplayPlayToPause();
                            }
                            View.CustomReplayManager.PlaybackState = ReplayManager.PlaybackStates.Playing;
                            View.CustomReplayManager.DTUpdate.Start();
                            this.DTUpdate_Start();
                            // Here the current player lists are pushed to the 3D field before the
                            // replay is bound.
                            m_ThreeDField.SetSqlTeamsPlayers(View.PlayerTeam0, View.PlayerTeam1);
                            m_ThreeDField.SetTeamsReplay(View.CurrentGameReplay, false);
                            m_TwoDField.UpdateWithGameReplay(View.CurrentGameReplay);
                            StartCurrentPlayText();
                            m_ScoreText.Text = View.m_teamACurrentScore + " - " + View.m_teamBCurrentScore;
                        }

                        break;
                    }
                case "FrameIndex":
                    {
                        // Each frame change with a game loaded fires that frame's actions and
                        // refreshes the texts.
                        if (View.CurrentGameReplay != null)
                        {
                            this.UpdateAnimations();
                            this.UpdateText();
                        }

                        break;
                    }
                case "MatchReplay":   //change match :
                    {
                        m_teamALoaded = false;
                        m_teamBLoaded = false;
                        if (View.MatchReplay != null)
                        {
                            // Half of the match step, with the cast keeping the fraction. For
                            // example, a step of 1 gives 0.5 s for both fields and the timer.
                            double interval = (double)View.MatchReplay.StepInSeconds / 2;

                            m_ThreeDField.StepInSeconds = interval;
                            m_TwoDField.StepInSeconds = interval;
                            View.dtInSeconds = interval;
                        }

                        // The list goes back to its first game before it receives the new match.
                        _gameReplayList.SelectedIndex = 0;
                        _gameReplayList.MatchReplay = View.MatchReplay;
                        // Start is called even when the match is null. The frame range is set only
                        // when a match exists.
                        View.Start();
                        if (View.MatchReplay != null)
                        {
                            PlayBackControls.FrameCount = View.MatchReplay.GamesReplay[0].BallReplay.KeyFrames.Count - 1;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Begins the 2D storyboard if the field has one.
        /// </summary>
        void Animation_Begin(object sender, RoutedEventArgs e)
        {
            if (GameStoryBoard != null)
            {
                GameStoryBoard.Begin();
            }
        }
        void Animation_Pause(object sender, RoutedEventArgs e)
        {
            if (GameStoryBoard != null)
            {
                GameStoryBoard.Pause();
            }
        }

        void Animation_Resume(object sender, RoutedEventArgs e)
        {
            if (GameStoryBoard != null)
            {
                GameStoryBoard.Resume();
            }
        }

        void Animation_Stop(object sender, RoutedEventArgs e)
        {
            if (GameStoryBoard != null)
            {
                GameStoryBoard.Stop();
            }
        }

        /// <summary>
        /// The storyboard is paused before the view jumps to the slider's frame, and that jump runs
        /// the FrameIndex handling.
        /// </summary>
        void OnSliderValueChnage(object sender, RoutedEventArgs e)
        {
            if (GameStoryBoard != null)
            {
                GameStoryBoard.Pause();
            }
            // The play is shown at the frame the user moved the slider to.
            View.FrameIndex = PlayBackControls.FrameIndex;
        }

        /// <summary>
        /// Toggles the team-name display between the HidePlayers and ShowPlayers visual states.
        /// </summary>
        void CustomReplay_ShowTeamNames(object sender, RoutedEventArgs e)
        {
            if (m_showingTeamNames == true)
            {
                m_showingTeamNames = false;
                VisualStateManager.GoToState(this, "HidePlayers", true);
            }
            else
            {
                m_showingTeamNames = true;
                VisualStateManager.GoToState(this, "ShowPlayers", true);
            }
        }

        void CustomReplay_SwitchFields(object sender, RoutedEventArgs e)
        {
            SwitchFields();
        }

        /// <summary>
        /// Switch the display between the Replay List and "Match Infos"
        /// </summary>
        void SwitchInfoDisplay(object sender, RoutedEventArgs e)
        {
            // The button label names the mode it will switch to next.
            if (m_lookingAtRosters)
            {
                m_lookingAtRosters = false;
                MatchInfos.Visibility = Visibility.Hidden;
                _gameReplayList.Visibility = Visibility.Visible;
                (sender as Button).Content = new Client.Utils.LocalizedString("DISPLAY_ROSTERS_MODE", false);
            }
            else
            {
                m_lookingAtRosters = true;
                MatchInfos.Visibility = Visibility.Visible;
                _gameReplayList.Visibility = Visibility.Hidden;
                (sender as Button).Content = new Client.Utils.LocalizedString("DISPLAY_PLAYS_MODE", false);
            }
        }

        /// <summary>
        /// Toggles between the Switch2d and Switch3d states. UpdateText then tells the controls
        /// which mode is active.
        /// </summary>
        void SwitchFields()
        {
            if (m_lookingAtThreeD)
            {
                m_lookingAtThreeD = false;
                VisualStateManager.GoToState(this, "Switch2d", true);
            }
            else
            {
                m_lookingAtThreeD = true;
                VisualStateManager.GoToState(this, "Switch3d", true);
            }
        }
        void CustomReplay_StartPlay(object sender, RoutedEventArgs e)
        {
            // No replay was read (none kept for the match): nothing to play.
            if (View.MatchReplay == null)
                return;
            // The frame range comes from the first game. DTUpdate_Start resets the clock so the
            // first tick does not count idle time.
            View.Start();
            PlayBackControls.FrameCount = (View.MatchReplay.GamesReplay[0].BallReplay.KeyFrames.Count - 1);
            DTUpdate_Start();
        }

        void CustomReplay_Pause(object sender, RoutedEventArgs e)
        {
            // The 3D field's animations are stopped together with the view.
            View.Pause();
            m_ThreeDField.StopAnimations();
        }

        void CustomReplay_Stop(object sender, RoutedEventArgs e)
        {
            // Stopping the view rewinds its frame index to 0.
            View.Stop();
            View.FrameIndex = 0;
        }

        /// <summary>
        /// Acts only in full-match mode with a match loaded. For example, with 3 games and index 1,
        /// it moves to game 2 and keeps playing. At index 2, 3 is not below 3, so the view pauses.
        /// </summary>
        void FinishGamePlayback()
        {
            if (View.MatchReplay != null && this.IsFullMatchPlayBack() == true)
            {
                if (_gameReplayList.SelectedIndex + 1 < View.MatchReplay.GamesReplay.Count)
                {
                    _gameReplayList.SelectedIndex++;
                    View.ContinueWithFullMatch();
                    DTUpdate_Start();
                }
                else //End of the match
                {
                    View.Pause();
                }
            }
        }

        void DTUpdate_Start()
        {
            // Clears the carried milliseconds and restarts the reference time.
            _accUpdateTimeMs = 0;
            t0 = DateTime.Now;
        }

        /// <summary>
        /// Turns wall time into fixed 20 ms steps. For example, 45 ms since the last tick gives two
        /// steps and carries 5 ms. Each step advances one frame while playing, or runs the
        /// end-of-game wait at the last frame.
        /// </summary>
        void DTUpdate_Tick(object sender, EventArgs e)
        {
            t = DateTime.Now;
            long dt = t.Ticks - t0.Ticks;
            t0 = t;
            TimeSpan st = new TimeSpan(dt);
            // The cast truncates the fraction of a millisecond.
            _accUpdateTimeMs += (int)st.TotalMilliseconds;
            int thresholdTime = 20;
            while (_accUpdateTimeMs >= thresholdTime)
            {
                _accUpdateTimeMs -= thresholdTime;

                if (View.CustomReplayManager.PlaybackState == ReplayManager.PlaybackStates.Playing && View.CurrentGameReplay != null)
                {
                    // The last frame is reached when the next index would equal or pass
                    // FrameCount.
                    if ((View.FrameIndex + 1) >= View.FrameCount)
                    {
                        // End of game
                        if (!m_startedWaiting)
                        {
                            m_startedWaiting = true;
                            m_waitStopWatch.Restart();
                        }

                        // Milliseconds times 0.001 gives seconds. For 2 s the end animation runs
                        // with the elapsed time. After that the flag clears and FinishGamePlayback
                        // runs. Outside full-match mode that call does nothing, so the next step
                        // starts the wait again.
                        if (m_waitStopWatch.ElapsedMilliseconds * 0.001f < c_WaitNextGameSeconds)
                        {
                            m_ThreeDField.AnimateEndOfGame(View.CurrentGameReplay, m_waitStopWatch.ElapsedMilliseconds * 0.001f);
                        }
                        else
                        {
                            m_startedWaiting = false;
                            FinishGamePlayback();
                        }
                    }
                    else
                    {
                        // The view and the slider are advanced together so they show the same
                        // frame.
                        View.FrameIndex++;
                        this.PlayBackControls.FrameIndex++;
                    }
                }
            }
        }
        /// <summary>
        /// Affiche le texte d'un ReplayAction si besoin
        /// </summary>
        /// <param name="ra">An action replay</param>
        void LaunchAction(SLReplay.ReplayAction ra)
        {
            // Scoring actions show their localized type followed by "!" and update the score.
            // Every other action shows its localized text from EventListConverter.
            switch (ra.Type)
            {
                case ReplayActionType.ScoreAction:
                    {
                        ScoreAction sa = ra as ScoreAction;
                        ShowActionText(LocalizationLib.Localization.TraductString(sa.TypeScore.ToString())+"!");
                        // The team is picked by whether the scorer belongs to team A in the 3D
                        // field. Any other scorer counts for team B.
                        if (m_ThreeDField.IsTeamA(sa.PlayerID))
                        {
                            // The score is rebuilt as the team's stored score plus this action's
                            // value.
                            this.View.m_teamACurrentScore = View.GetCurrentTeamScore(0);
                            this.View.m_teamACurrentScore += sa.ScoreValue;
                        }
                        else
                        {
                            this.View.m_teamBCurrentScore = View.GetCurrentTeamScore(1);
                            this.View.m_teamBCurrentScore += sa.ScoreValue;
                        }
                        break;
                    }
                default:
                    {
                        ShowActionText(Client.Utils.EventListConverter.Localize(ra));
                        break;
                    }
            }
        }

        public void UpdateAnimations()
        {
            // Scans every action on each frame and launches all actions with a matching
            // FrameIndex. When several match, the last one's text stays in the match comment.
            foreach (SLReplay.ReplayAction ra in View.CurrentGameReplay.Actions.GetContainer())
            {
                if (ra.FrameIndex == View.FrameIndex)
                {
                    this.LaunchAction(ra);
                }
            }

            // If 3D is selected but the engine is not running while frames exist, the page falls
            // back to the 2D view.
            if ((m_lookingAtThreeD) && (View.FrameCount > 0) && (m_ThreeDField._engineState != EngineState.Running))
            {
                SwitchFields();
            }

            if (m_lookingAtThreeD)
            {
                // The 3D field animates with a 0.02 s step on every frame except the last. The 2D
                // field animates every frame.
                if (View.FrameIndex + 1 < View.FrameCount)
                {
                    m_ThreeDField.Animate(View.CurrentGameReplay, View.FrameIndex, (float)0.02);
                }
            }
            else
            {
                m_TwoDField.Animate(View.CurrentGameReplay, View.FrameIndex);
            }
            // The view follows the ball only when the controls ask for it.
            if(this.PlayBackControls.CenterOnView() == true)
                this.CenterScrollViewOnBall();
        }

        /// <summary>
        /// Permits to center the scroll view on the yard ball
        /// </summary>
        private void CenterScrollViewOnBall()
        {
            this.m_TwoDField.CenterScrollViewOnBall();
        }

        /// <summary>
        /// Compute a MinMaxNames from 2 team names.
        /// </summary>
        /// <param name="name0">The name of first team.</param>
        /// <param name="name1">The name of second team.</param>
        /// <returns>The min max result.</returns>
        static MinMaxNames GetMinMaxNames(string name0, string name1)
        {
            // Equal lengths put name0 in _min. For example, "Bears" and "Lions" give _min =
            // "Bears".
            MinMaxNames result = new MinMaxNames();
            int indexMin = Math.Min(name0.Length, name1.Length);
            if (indexMin == name0.Length)
            {
                result._min = name0;
                result._max = name1;
            }
            else
            {
                result._min = name1;
                result._max = name0;
            }
            return result;
        }

        /// <summary>
        /// Compute a normalized MinMaxNames from 2 team names.
        /// Same length are added with spaces characters
        /// </summary>
        /// <param name="name0">The name of first team.</param>
        /// <param name="name1">The name of second team.</param>
        /// <returns>The normalized min max result.</returns>
        static MinMaxNames GetNormalizedMinMaxNames(string name0, string name1)
        {
            // The arguments are swapped, so with equal lengths _min is name1. _min is then padded
            // with spaces to the longer length, so "Jets" and "Eagles" give "Jets  ".
            MinMaxNames result = GetMinMaxNames(name1, name0);
            int indexMax = Math.Max(name0.Length, name1.Length);
            int d = indexMax - result._min.Length;
            for (int i = 0; i < d; ++i)
            {
                result._min = result._min + " ";
            }
            return result;
        }

        /// <summary>
        /// Converts seconds to a TimeStruct
        /// </summary>
        /// <param name="seconds">Number of seconds to convert.</param>
        /// <param name="time">The time as a TimeStruct.</param>
        void ToTime(double seconds, out TimeStruct time)
        {
            // Truncates each part. For example, 3725 s gives 1 hour, then (3725 - 3600) / 60 =
            // 2.08, so 2 minutes, then 3725 - 3600 - 120 = 5 seconds.
            const int secPerHour = 60 * 60;
            const int secPerMin = 60;

            double secondsLeft = seconds / secPerHour;
            time._hours = (short)secondsLeft;

            secondsLeft = (seconds - time._hours * secPerHour) / secPerMin;
            time._minutes = (short)secondsLeft;

            secondsLeft = seconds - time._hours * secPerHour - time._minutes * secPerMin;
            time._seconds = (short)secondsLeft;
        }

        /// <summary>
        /// Update all texts contains in the page.
        /// </summary>
        void UpdateText()
        {
            // The event text animation is updated on every frame.
            GameEventTextManager.Update();

            this.SetTeamNameOnField();

            if (View.TeamName0 != null && View.TeamName1 != null)
            {
                // Time left in the quarter as 900 minus the game time modulo 900. For example, a
                // start of 1000 and 50 elapsed gives 1050 % 900 = 150, so 750 s shows as 12:30. An
                // exact multiple of 900 shows 15:00.
                TimeSpan qtrTimeLeft = TimeSpan.FromSeconds(m_quarterDurationInSecond -
                    (View.CurrentGameReplay.StartTimeInSeconds + View.ElapsedTimeForCurrentGame)
                    % m_quarterDurationInSecond);

                LocalizedString quarter = new LocalizedString("",false);
                // Quarters 1 to 4 and 5 (extra time) have labels. Any other value gives an empty
                // label.
                switch(View.CurrentGameReplay.State.Quarter)
                {
                    case 1: quarter = new LocalizedString("1ST_QUARTER",false); break;
                    case 2: quarter = new LocalizedString("2ND_QUARTER",false); break;
                    case 3: quarter = new LocalizedString("3RD_QUARTER",false); break;
                    case 4: quarter = new LocalizedString("4TH_QUARTER", false); break;
                    case 5: quarter = new LocalizedString("EXTRA_TIME",false); break;
                    default:break;
                }
                  // Minutes and seconds are formatted with two digits after the quarter label.
                  m_TimeText.Text = quarter.LocalizedValue + String.Format("{0:00}:{1:00}", qtrTimeLeft.Minutes, qtrTimeLeft.Seconds);

                  if (m_bIsScoreShowing == false)
                  {
                      VisualStateManager.GoToState(this, "ToVisible", true);
                      m_bIsScoreShowing = true;
                  }

                  // display the play type used by the controls
                 if(this.m_lookingAtThreeD == true)
                      this.PlayBackControls.Set3DViewMode();
                  else
                      this.PlayBackControls.Set2DViewMode();

                if (View.CurrentGameReplay != null)
                {
                    // AttackID 0 names team 0 with left alignment. Any other value names team 1
                    // with right alignment.
                    int attackId = View.CurrentGameReplay.State.AttackID;
                    if (attackId == 0)
                    {
                        m_AttackerNameText.Text = View.TeamName0;
                        m_PlayAndYtcText.TextAlignment = TextAlignment.Left;
                    }
                    else
                    {
                        m_AttackerNameText.Text = View.TeamName1;
                        m_PlayAndYtcText.TextAlignment = TextAlignment.Right;
                    }

                    int down = View.CurrentGameReplay.State.Down;
                    int ytc = View.CurrentGameReplay.State.YardToCover;
                    // A yards-to-cover value of 0 is shown as 1.
                    if (ytc == 0)
                        ytc++;

                    // Only downs 1 to 4 write the text. Any other value leaves the previous text
                    // in place.
                    switch (down)
                    {
                        case 1:
                            {
                                m_PlayAndYtcText.Text = new LocalizedString("1ST_&", false).LocalizedValue + ytc.ToString();
                                break;
                            }
                        case 2:
                            {
                                m_PlayAndYtcText.Text = new LocalizedString("2ND_&", false).LocalizedValue + ytc.ToString();
                                break;
                            }
                        case 3:
                            {
                                m_PlayAndYtcText.Text = new LocalizedString("3RD_&", false).LocalizedValue + ytc.ToString();
                                break;
                            }
                        case 4:
                            {
                                m_PlayAndYtcText.Text = new LocalizedString("4TH_&", false).LocalizedValue + ytc.ToString();
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }

                // The button label names the mode the button switches to.
                if (m_lookingAtRosters)
                {
                    this._displayRostersButton.Content = new Client.Utils.LocalizedString("DISPLAY_PLAYS_MODE", false);
                }
                else
                {
                    this._displayRostersButton.Content = new Client.Utils.LocalizedString("DISPLAY_ROSTERS_MODE", false);
                }

                // Pads the shorter of the two team names to the length of the longer one.
                MinMaxNames playName = GetNormalizedMinMaxNames(View.TeamName0, View.TeamName1);
            }
        }

        private void GoToVisibleCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Goes to ToVisibleStackPanelCurrentPlay. Together with StartCurrentPlayText, which goes
        /// to ToNonVisibleStackPanelCurrentPlay, it hides and then shows the current-play panel.
        /// </summary>
        private void GoToInvisibleVisibleStackPanelCurrentPlayCompleted(object sender, EventArgs e)
        {
            VisualStateManager.GoToState(this, "ToVisibleStackPanelCurrentPlay", true);
        }

        private void StartCurrentPlayText()
        {
            // Called on each game change to start hiding the current-play panel.
            VisualStateManager.GoToState(this, "ToNonVisibleStackPanelCurrentPlay", true);
        }

        #endregion
    }
}
