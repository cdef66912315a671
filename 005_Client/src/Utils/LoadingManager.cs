/*
 * Shows and hides a busy indicator through one registered listener, from a single shared instance.
 * StartWaiting tells the listener to show, raises StartWaitingEvent, and starts a minimum-display
 * timer plus a 15-second timer. StopWaiting only sets a flag and raises StopWaitingEvent. A tick
 * from either timer then hides the indicator once that flag is set, so with the default 500 ms the
 * indicator stays up at least that long.
 */
using System;
using System.Windows.Threading;

namespace Client.Utils
{
    public class LoadingManager
    {
        #region Member

        private ILoadingListener _listener;

        #endregion

        #region events
        public delegate void StopWaitingEventHandler(object sender, EventArgs e);

        public event StopWaitingEventHandler StopWaitingEvent;
        protected void RaiseStopWaiting()
        {
            if (StopWaitingEvent != null)
                StopWaitingEvent(this, new EventArgs());
        }
        public delegate void StarWaitingEventHandler(object sender, EventArgs e);

        public event StarWaitingEventHandler StartWaitingEvent;
        protected void RaiseStartWaiting()
        {
            if (StartWaitingEvent != null)
                StartWaitingEvent(this, new EventArgs());
        }
        #endregion

        private static LoadingManager _Instance = new LoadingManager();
        public static LoadingManager Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Only one listener is kept, and a later call replaces it; before any call, StartWaiting
        /// and StopWaiting do nothing and IsWaiting returns false.
        /// </summary>
        public void Register(ILoadingListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// Commence à afficher l'attente (spinner) avec 500 ms de temporisation
        /// </summary>
        public void StartWaiting()
        {
            StartWaiting(500);
        }

        /// <summary>
        /// Commence à afficher l'attente (spinner) avec une temporisation de iMilliseconds
        /// </summary>
        /// <param name="iMilliseconds"></param>
        public void StartWaiting(int iMilliseconds)
        {
            // Example: StartWaiting(500) followed by StopWaiting at 200 ms hides at the 500 ms
            // tick; StopWaiting at 1.2 s hides at the 1.5 s tick, since the DispatcherTimer
            // repeats until stopped.
            if (_listener != null)
            {
                _listener.StartWaiting();
                RaiseStartWaiting();

                _timeoutTimer.Stop();
                _timeoutTimer.Interval = new TimeSpan(0, 0, 0, 15, 0);
                _timeoutTimer.Tick += new EventHandler(StopWaitingCallback);
                _timeoutTimer.Start();

                _timer.Interval = new TimeSpan(0, 0, 0, 0, iMilliseconds);
                _timer.Tick += new EventHandler(StopWaitingCallback);
                _timer.Start();
            }
        }

        /// <summary>
        /// Prépare l'arrêt de l'affichage de l'attente (fait un callback sur StopWaiting() avec une temporisation de 500 ms)
        /// </summary>
        public void StopWaiting()
        {
            if (_listener != null)
            {
                // Hiding is deferred to the next timer tick through this flag.
                _bStopReceived = true;
                RaiseStopWaiting();
            }
        }

        private void StopWaitingCallback(object o, EventArgs e)
        {
            // Ticks that come before a stop arrives are ignored while both timers keep running.
            if (_bStopReceived)
            {
                DoStopWaiting();
            }
        }

        private void DoStopWaiting()
        {
            // Clearing the flag first makes the next StartWaiting cycle wait for a fresh
            // StopWaiting.
            _bStopReceived = false;
            _listener.StopWaiting();
            _timer.Stop();
            _timeoutTimer.Stop();
        }

        public bool IsWaiting()
        {
            return _listener != null ? _listener.IsWaiting() : false;
        }

        #region Member

        /// <summary>
        /// Timer pour la durée d'affichage du spinner
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// Timer pour la temporisation de l'affichage du spinner
        /// </summary>
        private DispatcherTimer _timeoutTimer = new DispatcherTimer();

        private bool _bStopReceived = false;
        #endregion
    }
}
