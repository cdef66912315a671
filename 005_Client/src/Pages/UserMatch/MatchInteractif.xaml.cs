using System.ComponentModel;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using SLReplay;
using Tool;

namespace Client.Pages.UserMatch
{
    /// <summary>
    /// The interactive match page (Page.xaml pageMatchInteractif): the client side of the
    /// "MatchInteracifPipe" the user's match (SimulationServer's Match, started by the scheduler's
    /// ScheduleMatch on PlayTeam) connects to. Each down is shown and waits for the player's call;
    /// the replay of each play comes back after it, whose points the score adds up and whose
    /// actions are told in the page's event texts. When the match is over, or the
    /// scheduler answers MatchAlreadyDone, the day's other matches go on in the automatic match page.
    /// </summary>
    public partial class MatchInteractif : FootUsPage
    {
        private readonly AutoResetEvent _choiceMade = new AutoResetEvent(false);
        private string _choice;
        private bool _running;

        public MatchInteractifView View
        {
            get { return Resources["MatchInteractifViewDS"] as MatchInteractifView; }
        }

        public MatchInteractif()
        {
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
            GameEventTextManager.Create(this);
        }

        /// <summary>
        /// Opens the pipe once per match; showing the page again while the match runs only shows it.
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (_running)
                return;
            _running = true;
            // The user's match of the day, the one the scheduler plays on this page.
            View.Init(Identifier.Instance.NextStatMatch);
            BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true };
            bw.DoWork += MatchWorker;
            bw.ProgressChanged += OnMatchProgress;
            bw.RunWorkerCompleted += OnMatchEnded;
            bw.RunWorkerAsync(Identifier.Instance.IdTeam);
        }

        private void OnNext(object sender, RoutedEventArgs e)
        {
            Choose("Next");
        }

        private void OnTimeOut(object sender, RoutedEventArgs e)
        {
            Choose("TimeOut");
        }

        private void Choose(string choice)
        {
            _next.IsEnabled = false;
            _timeOut.IsEnabled = false;
            _choice = choice;
            _choiceMade.Set();
        }

        /// <summary>
        /// Protocol (Match.PlayFullMatch): the match id, answered by the user's team id; then for
        /// each play "down/yards to go/ball on", "Switch/ball on" or "HalfTime", answered by
        /// "Next", "TimeOut" or "EndScheduler", after which the match replay comes as bytes; at the
        /// end "TheEnd", answered once, then "EndMatch".
        /// </summary>
        private void MatchWorker(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            using (NamedPipeServerStream pipe = new NamedPipeServerStream("MatchInteracifPipe", PipeDirection.InOut, 1))
            {
                StreamString stream = new StreamString(pipe);
                pipe.WaitForConnection();
                string message = stream.ReadString();
                if (message.Equals("MatchAlreadyDone"))
                    return;
                stream.WriteString(e.Argument.ToString());

                message = stream.ReadString();
                while (!message.Equals("TheEnd"))
                {
                    bw.ReportProgress(0, message);
                    // Leaving the game (Home sets OFF) stops the match as AutomaticMatch does.
                    while (!_choiceMade.WaitOne(500))
                    {
                        if (Application.Current == null || (SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.OFF)
                        {
                            stream.WriteString("EndScheduler");
                            return;
                        }
                    }
                    stream.WriteString(_choice);
                    bw.ReportProgress(1, SerializedObject.GetFromByteArray<MatchReplay>(stream.ReadBytes()));
                    message = stream.ReadString();
                }
                stream.WriteString("Next");
                stream.ReadString();
            }
        }

        private void OnMatchProgress(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                View.ShowSituation((string)e.UserState);
                _next.IsEnabled = true;
                _timeOut.IsEnabled = true;
            }
            else
            {
                // The texts go to this page's own event texts, the visible ones (GameEventTextManager).
                foreach (string text in View.AddPlay((MatchReplay)e.UserState))
                    GameEventTextManager.StartTextAnim(text);
            }
        }

        /// <summary>
        /// The day's other matches are played once this one is over: the automatic match page
        /// listens for them.
        /// </summary>
        private void OnMatchEnded(object sender, RunWorkerCompletedEventArgs e)
        {
            _running = false;
            _next.IsEnabled = false;
            _timeOut.IsEnabled = false;
            if (Application.Current != null && (SchedulerState)Application.Current.Properties["SchedulerState"] != SchedulerState.OFF)
                DoTransition(TransitionType.AutoMatch);
        }
    }
}
