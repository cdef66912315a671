using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The replay's playback controls (replay.xaml): the play's frame slider, whether the whole
    /// match plays on and whether the view follows the ball, the live match and replay panels,
    /// and which view (2D or 3D) is shown.
    /// </summary>
    public partial class MainPlayBackControls : UserControl
    {
        private bool _playing;
        private bool _frameSetByCode;

        /// <summary>
        /// Raised by the controls for the replay page (replay.xaml): play starts or resumes with
        /// StartPlay then Pause (the view's Pause turns a pending replay to playing), and pauses
        /// with Pause alone; the slider is raised only when the user moves it.
        /// </summary>
        public event RoutedEventHandler StartPlay;
        public event RoutedEventHandler Pause;
        public event RoutedEventHandler Stop;
        public event RoutedEventHandler SwitchFields;
        public event RoutedEventHandler ShowTeamNames;
        public event RoutedEventHandler SliderValueChanged;

        public StackPanel LiveMatchInterface
        {
            get { return _liveMatchInterface; }
        }

        public StackPanel ReplayInterface
        {
            get { return _replayInterface; }
        }

        public MainPlayBackControls()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        private void OnStop(object sender, RoutedEventArgs e)
        {
            ShowPlay();
            Raise(Stop, e);
        }

        private void OnSwitchFields(object sender, RoutedEventArgs e)
        {
            Raise(SwitchFields, e);
        }

        private void OnTeamNames(object sender, RoutedEventArgs e)
        {
            Raise(ShowTeamNames, e);
        }

        private void OnFramesChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!_frameSetByCode)
                Raise(SliderValueChanged, new RoutedEventArgs());
        }

        public int FrameIndex
        {
            get { return (int)_frames.Value; }
            set { _frameSetByCode = true; _frames.Value = value; _frameSetByCode = false; }
        }

        public int FrameCount
        {
            get { return (int)_frames.Maximum; }
            set { _frameSetByCode = true; _frames.Maximum = value; _frameSetByCode = false; }
        }

        public void Init(bool isReplay)
        {
            LiveMatchInterface.Visibility = isReplay ? Visibility.Hidden : Visibility.Visible;
            ReplayInterface.Visibility = isReplay ? Visibility.Visible : Visibility.Hidden;
            FrameIndex = 0;
            ShowPlay();
        }

        public bool PlayFullMatch()
        {
            return _fullMatch.IsChecked == true;
        }

        public bool CenterOnView()
        {
            return _centerOnView.IsChecked == true;
        }

        /// <summary>Shows the play button as pause once playing has started from code.</summary>
        public void ManualDisplayPlayToPause()
        {
            _playing = true;
            _playPause.Content = new LocalizedString("PAUSE");
        }

        private void ShowPlay()
        {
            _playing = false;
            _playPause.Content = new LocalizedString("PLAY");
        }

        private void OnPlayPause(object sender, RoutedEventArgs e)
        {
            if (_playing)
            {
                ShowPlay();
                Raise(Pause, e);
            }
            else
            {
                ManualDisplayPlayToPause();
                Raise(StartPlay, e);
                Raise(Pause, e);
            }
        }

        private void Raise(RoutedEventHandler handler, RoutedEventArgs e)
        {
            if (handler != null)
                handler(this, e);
        }

        public void Set2DViewMode()
        {
            _viewMode.Text = "2D";
        }

        public void Set3DViewMode()
        {
            _viewMode.Text = "3D";
        }
    }
}
