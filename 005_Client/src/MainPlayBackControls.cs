using System.Windows;
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// The replay's playback controls (replay.xaml): the play's frame slider, whether the whole
    /// match plays on and whether the view follows the ball, the live match and replay panels,
    /// and which view (2D or 3D) is shown.
    /// </summary>
    public class MainPlayBackControls : UserControl
    {
        private readonly Slider _frames = new Slider { Minimum = 0 };
        private readonly CheckBox _fullMatch = new CheckBox { Content = "FULL_MATCH", IsChecked = true };
        private readonly CheckBox _centerOnView = new CheckBox { Content = "CENTER_ON_BALL", IsChecked = true };
        private readonly TextBlock _viewMode = new TextBlock();
        private readonly Button _playPause = new Button { Content = "PLAY" };

        public StackPanel LiveMatchInterface { get; private set; }
        public StackPanel ReplayInterface { get; private set; }

        public MainPlayBackControls()
        {
            LiveMatchInterface = new StackPanel { Orientation = Orientation.Horizontal };
            ReplayInterface = new StackPanel { Orientation = Orientation.Horizontal };
            ReplayInterface.Children.Add(_playPause);
            ReplayInterface.Children.Add(_frames);
            ReplayInterface.Children.Add(_fullMatch);
            ReplayInterface.Children.Add(_centerOnView);
            ReplayInterface.Children.Add(_viewMode);
            StackPanel root = new StackPanel();
            root.Children.Add(LiveMatchInterface);
            root.Children.Add(ReplayInterface);
            Content = root;
        }

        public int FrameIndex
        {
            get { return (int)_frames.Value; }
            set { _frames.Value = value; }
        }

        public int FrameCount
        {
            get { return (int)_frames.Maximum; }
            set { _frames.Maximum = value; }
        }

        public void Init(bool isReplay)
        {
            LiveMatchInterface.Visibility = isReplay ? Visibility.Hidden : Visibility.Visible;
            ReplayInterface.Visibility = isReplay ? Visibility.Visible : Visibility.Hidden;
            FrameIndex = 0;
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
            _playPause.Content = "PAUSE";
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
