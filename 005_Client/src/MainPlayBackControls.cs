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
    public class MainPlayBackControls : UserControl
    {
        private readonly Slider _frames = new Slider { Minimum = 0, Width = 200 };
        private readonly CheckBox _fullMatch = new CheckBox { Content = new LocalizedString("FULL_MATCH"), IsChecked = true };
        private readonly CheckBox _centerOnView = new CheckBox { Content = new LocalizedString("CENTER_ON_BALL"), IsChecked = true };
        private readonly CheckBox _teamNames = new CheckBox { Content = new LocalizedString("SHOW_PLAYERS"), IsChecked = true };
        private readonly TextBlock _viewMode = new TextBlock();
        private readonly Button _playPause = new Button { Content = new LocalizedString("PLAY") };
        private readonly Button _stop = new Button { Content = new LocalizedString("STOP") };
        private readonly Button _switchFields = new Button { Content = new LocalizedString("SWITCH_VIEW") };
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

        public StackPanel LiveMatchInterface { get; private set; }
        public StackPanel ReplayInterface { get; private set; }

        public MainPlayBackControls()
        {
            LiveMatchInterface = new StackPanel { Orientation = Orientation.Horizontal };
            ReplayInterface = new StackPanel { Orientation = Orientation.Horizontal };
            ReplayInterface.Children.Add(_playPause);
            ReplayInterface.Children.Add(_stop);
            ReplayInterface.Children.Add(_frames);
            ReplayInterface.Children.Add(_fullMatch);
            ReplayInterface.Children.Add(_centerOnView);
            ReplayInterface.Children.Add(_teamNames);
            ReplayInterface.Children.Add(_switchFields);
            ReplayInterface.Children.Add(_viewMode);
            _playPause.Click += OnPlayPause;
            _stop.Click += (sender, e) => { ShowPlay(); Raise(Stop, e); };
            _switchFields.Click += (sender, e) => Raise(SwitchFields, e);
            _teamNames.Click += (sender, e) => Raise(ShowTeamNames, e);
            _frames.ValueChanged += (sender, e) => { if (!_frameSetByCode) Raise(SliderValueChanged, new RoutedEventArgs()); };
            StackPanel root = new StackPanel();
            root.Children.Add(LiveMatchInterface);
            root.Children.Add(ReplayInterface);
            Content = root;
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
