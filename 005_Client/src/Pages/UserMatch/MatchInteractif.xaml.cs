using System.ComponentModel;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;
using SLReplay;
using Tool;

namespace Client.Pages.UserMatch
{
    /// <summary>
    /// The interactive match page (Page.xaml pageMatchInteractif): the client side of the
    /// "MatchInteracifPipe" the user's match (SimulationServer's Match, started by the scheduler's
    /// ScheduleMatch on PlayTeam) connects to. Each down is shown and waits for the player's call;
    /// the replay of the match so far comes back after each play. When the match is over, or the
    /// scheduler answers MatchAlreadyDone, the day's other matches go on in the automatic match page.
    /// </summary>
    public class MatchInteractif : FootUsPage
    {
        public GameEventText m_GameEventText0 = new GameEventText();
        public GameEventText m_GameEventText1 = new GameEventText();
        public GameEventText m_GameEventText2 = new GameEventText();
        public GameEventText m_GameEventText3 = new GameEventText();
        public GameEventText m_GameEventText4 = new GameEventText();

        private readonly TextBlock _situation = new TextBlock { Margin = new Thickness(5) };
        private readonly TextBlock _score = new TextBlock { Margin = new Thickness(5) };
        private readonly Button _next = new Button { Content = new LocalizedString("NEXT_PLAY"), Margin = new Thickness(5), IsEnabled = false };
        private readonly Button _timeOut = new Button { Content = new LocalizedString("TIMEOUT"), Margin = new Thickness(5), IsEnabled = false };
        private readonly AutoResetEvent _choiceMade = new AutoResetEvent(false);
        private string _choice;
        private bool _running;

        public MatchInteractif()
        {
            StackPanel layoutRoot = new StackPanel();
            layoutRoot.Children.Add(_score);
            layoutRoot.Children.Add(_situation);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            buttons.Children.Add(_next);
            buttons.Children.Add(_timeOut);
            layoutRoot.Children.Add(buttons);
            foreach (GameEventText text in new[] { m_GameEventText0, m_GameEventText1, m_GameEventText2, m_GameEventText3, m_GameEventText4 })
                layoutRoot.Children.Add(text);
            Content = layoutRoot;

            _next.Click += (sender, e) => Choose("Next");
            _timeOut.Click += (sender, e) => Choose("TimeOut");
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
            _score.Text = "";
            _situation.Text = new LocalizedString("LOADING").LocalizedValue;
            BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true };
            bw.DoWork += MatchWorker;
            bw.ProgressChanged += OnMatchProgress;
            bw.RunWorkerCompleted += OnMatchEnded;
            bw.RunWorkerAsync(Identifier.Instance.IdTeam);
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
                string[] parts = ((string)e.UserState).Split('/');
                if (parts[0].Equals("HalfTime"))
                    _situation.Text = new LocalizedString("HALF_TIME").LocalizedValue;
                else if (parts[0].Equals("Switch"))
                    _situation.Text = new LocalizedString("CHANGE_OF_POSSESSION").LocalizedValue + " " + parts[1];
                else
                    _situation.Text = new LocalizedString(parts[0] == "1" ? "1ST_&" : parts[0] == "2" ? "2ND_&" : parts[0] == "3" ? "3RD_&" : "4TH_&").LocalizedValue
                        + parts[1] + " - " + new LocalizedString("BALL_ON").LocalizedValue + " " + parts[2];
                _next.IsEnabled = true;
                _timeOut.IsEnabled = true;
            }
            else
            {
                MatchReplay replay = (MatchReplay)e.UserState;
                int count = replay.GamesReplay.Count;
                _score.Text = replay.TeamName0 + " " + replay.GetTotalTeamScore(count, 0) + " - " + replay.GetTotalTeamScore(count, 1) + " " + replay.TeamName1;
                if (count > 0)
                {
                    foreach (ReplayAction action in replay.GamesReplay[count - 1].Actions.GetContainer())
                    {
                        string text = EventListConverter.Localize(action);
                        if (text.Length > 0)
                            GameEventTextManager.StartTextAnim(text);
                    }
                }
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
