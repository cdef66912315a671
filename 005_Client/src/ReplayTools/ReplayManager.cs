using System.Windows.Threading;
using Client.Utils.Abstract;

namespace Client.ReplayTools
{
    /// <summary>
    /// The playback state of the replay (ReplayView) and the timer that steps its frames.
    /// </summary>
    public class ReplayManager : AbstractNotityPropertyChanged
    {
        public enum PlaybackStates { Pending, Playing, Pausing }

        private PlaybackStates _playbackState = PlaybackStates.Pending;

        public PlaybackStates PlaybackState
        {
            get { return _playbackState; }
            set { _playbackState = value; RaisePropertyChanged("PlaybackState"); }
        }

        public DispatcherTimer DTUpdate { get; private set; }

        public ReplayManager()
        {
            DTUpdate = new DispatcherTimer();
        }
    }
}
