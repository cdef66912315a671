/*
 * Shows the current day's sixteen PRO-league matches in a grid and updates them as they are
 * played. Show queries the day's matches, fills the calendar view and starts MatchWorker.
 * MatchWorker waits until the grid holds 16 lines, then, while the hour is 23, keeps up to four
 * ServerWorker instances listening on a named pipe. Each ServerWorker reads one match's id, score
 * updates and end marker; pool threads queue these events in changes, and MatchWorker forwards
 * them one per pass to the UI thread, where bw_ProgressChanged updates the grid line and progress
 * bar. Buttons open team sheets and the stats of the user's last played match.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Client.DataView;
using Client.Pages.Match;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Tool;

#endregion

namespace Client.Pages.UserMatch
{
	/// <summary>
	///   Interaction logic for AutomaticMatch.xaml
	/// </summary>
	public partial class AutomaticMatch
	{
		public AutomaticMatch()
		{
			InitializeComponent();
			// OnListMatchsSelected is the only place that sets listReady, which MatchWorker spins
			// on before opening any pipe.
			MatchCalendarView.OnDataGridFilterDone += OnListMatchsSelected;
			SetValue(LocalizedControl.ControlContentProperty, Content);
		}

		public void OnListMatchsSelected()
		{
			int n = MatchCalendarView.ListMatchCalendarLine.Count;
			// Any other count leaves listReady unchanged, so a partial fill keeps MatchWorker
			// waiting.
			if (n == 16)
				listReady = true;
		}

		public MatchCalendarView MatchCalendarView
		{
			get { return Resources["MatchCalendarViewDS"] as MatchCalendarView; }
		}

		/// <summary>
		/// Set by Show and cleared by Hide; pipe events are queued only while it is true.
		/// </summary>
		private bool userOnPage;
		/// <summary>
		/// Set once Show has run, so later Show calls do nothing until Hide clears it.
		/// </summary>
		private bool security;

		/// <summary>
		/// The day last played, and its season: the day before the current one, except on the
		/// first day, after the final, when the previous match belongs to last season: its final,
		/// D27 (week 20). NextWeek_Click and the score page (Score.Show) read that day's week.
		/// </summary>
		internal static uint LastDay(out uint season)
		{
			season = Identifier.Instance.Season;
			if (Identifier.Instance.Day - 1 == 0)
			{
				season--;
				return (uint)TypeDay.D27;
			}
			return (uint)Identifier.Instance.Day - 1;
		}

		private void NextWeek_Click(object sender, RoutedEventArgs e)
		{
			SelectStatMatch stat = new SelectStatMatch();
			stat.Completed += GoToStat;
			uint season;
			uint day = LastDay(out season);
			// Same day-to-week mapping as Show, applied to the last played day: day 7 is
			// pre-season week 2, day 8 regular season week 1.
			if (day < 8)
			{
				stat.DoWork(new SqlFilterStatMatch
						{
						IdWorld = Identifier.Instance.IdWorld,
						Season = season,
						TypeLeague = TypeLeague.PRO,
						TypeMatch = TypeMatch.PRE_SEASON,
						Week = day - 5
						}, this);
			}
			else if (day < 24)
			{
				stat.DoWork(new SqlFilterStatMatch
						{
						IdWorld = Identifier.Instance.IdWorld,
						Season = season,
						TypeLeague = TypeLeague.PRO,
						TypeMatch = TypeMatch.REGULAR_SEASON,
						Week = day - 7
						}, this);
			}
			else
			{
				stat.DoWork(new SqlFilterStatMatch
						{
						IdWorld = Identifier.Instance.IdWorld,
						Season = season,
						TypeLeague = TypeLeague.PRO,
						Week = day - 7
						}, this);
			}
		}

		/// <summary>
		/// No transition is made if no match in the result involves the user's team.
		/// </summary>
		private void GoToStat(object sender, SelectStatMatchCompletedEventArgs e)
		{
			// The query result is the whole week; only the first match where the user's team is
			// home or visitor is opened.
			SqlStatMatch stat = ((SqlDictionary<SqlStatMatch>)e.Result).
					DataList.FirstOrDefault(match => match.IdTeamLocal == Identifier.Instance.IdTeam || match.IdTeamVisitor == Identifier.Instance.IdTeam);
			if (stat != null)
				CurrentPage.DoTransition(TransitionType.MatchDetail, MatchDetails.SqlStatMatchProperty, stat);
			// The button label is reset whether or not a transition happened.
			NextWeek.Content = new LocalizedString("NEXTWEEK", false);
		}

		/// <summary>
		/// Once the day is over, the week's scores (Score page, whose matches open the replay).
		/// </summary>
		private void Scores_Click(object sender, RoutedEventArgs e)
		{
			DoTransition(TransitionType.Transition1);
		}

		private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Null when no row is selected or the row's id is 0.
			SelectedMatch = GetSelectedLine();
		}

		public SqlStatMatch SelectedMatch
		{
			get { return (SqlStatMatch)GetValue(SelectedMatchProperty); }
			set { SetValue(SelectedMatchProperty, value); }
		}

		private void OnSeeLocalTeam(object sender, RoutedEventArgs e)
		{
			var bt = sender as Button;
			if (bt != null)
			{
				var line = bt.DataContext as MatchCalendarView.MatchCalendarLine;
				if (line != null)
				{
					// ShowTeamSheet's second argument is the NextWeek button's enabled state.
					if (NextWeek.IsEnabled)
						CurrentPage.ShowTeamSheet(MatchCalendarView.GetStatMatch(line).IdTeamLocal.Value, true);
					else
						CurrentPage.ShowTeamSheet(MatchCalendarView.GetStatMatch(line).IdTeamLocal.Value, false);
				}
			}
		}

		private void OnSeeVisitorTeam(object sender, RoutedEventArgs e)
		{
			var bt = sender as Button;
			if (bt != null)
			{
				var line = bt.DataContext as MatchCalendarView.MatchCalendarLine;
				if (line != null)
				{
					if (NextWeek.IsEnabled)
						CurrentPage.ShowTeamSheet(MatchCalendarView.GetStatMatch(line).IdTeamVisitor.Value, true);
					else
						CurrentPage.ShowTeamSheet(MatchCalendarView.GetStatMatch(line).IdTeamVisitor.Value, false);
				}
			}
		}

		public SqlStatMatch GetSelectedLine()
		{
			var m = (MatchCalendarView.MatchCalendarLine)DataGridCalendar.SelectedItem;
			if (m == null)
				return null;
			// Rows with id 0 are treated as having no match.
			return m.GetId() == 0 ? null : MatchCalendarView.GetStatMatch(m);
		}

		public override void Show()
		{
			if (!security)
			{
				// Resets the state MatchWorker relies on, so it waits again for a full grid and a
				// fresh match list.
				listReady = false;
				NextWeek.IsEnabled = false;
				userOnPage = true;
				listMatch = new List<SqlStatMatch>();
				var ssm = new SelectStatMatch();
				ssm.Completed += ssm_Completed;

				// Days below 8 map to pre-season weeks by subtracting 5, days 8 to 23 to regular
				// season weeks by subtracting 7, later days to play-off weeks by subtracting 7; day
				// 10, for example, is regular season week 3.
				if ((int)Identifier.Instance.Day < 8)
				{
					MatchCalendarView.StatMatch = new SqlStatMatch
															{
																	TypeLeague = TypeLeague.PRO,
																	Season = Identifier.Instance.Season,
																	TypeMatch = TypeMatch.PRE_SEASON,
																	Week = (uint)Identifier.Instance.Day - 5
															};
					// With IdWorld 0 no query is sent, listMatch stays empty and MatchWorker falls
					// back to 4 for weeksToLoad.
					if (Identifier.Instance.IdWorld != 0)
					{
						ssm.DoWork(new SqlFilterStatMatch
								{
								IdWorld = Identifier.Instance.IdWorld,
								Season = Identifier.Instance.Season,
								TypeLeague = TypeLeague.PRO,
								TypeMatch = TypeMatch.PRE_SEASON,
								Week = (uint)Identifier.Instance.Day - 5
								}, this);
					}
				}
				else if ((int)Identifier.Instance.Day < 24)
				{
					MatchCalendarView.StatMatch = new SqlStatMatch
															{
																	TypeLeague = TypeLeague.PRO,
																	Season = Identifier.Instance.Season,
																	TypeMatch = TypeMatch.REGULAR_SEASON,
																	Week = (uint)Identifier.Instance.Day - 7
															};
					if (Identifier.Instance.IdWorld != 0)
					{
						ssm.DoWork(new SqlFilterStatMatch
								{
								IdWorld = Identifier.Instance.IdWorld,
								Season = Identifier.Instance.Season,
								TypeLeague = TypeLeague.PRO,
								TypeMatch = TypeMatch.REGULAR_SEASON,
								Week = (uint)Identifier.Instance.Day - 7
								}, this);
					}
				}
				else
				{
					MatchCalendarView.StatMatch = new SqlStatMatch
															{
																	TypeLeague = TypeLeague.PRO,
																	Season = Identifier.Instance.Season,
																	Week = (uint)Identifier.Instance.Day - 7
															};

					if (Identifier.Instance.IdWorld != 0)
					{
						ssm.DoWork(new SqlFilterStatMatch
								{
								IdWorld = Identifier.Instance.IdWorld,
								Season = Identifier.Instance.Season,
								TypeLeague = TypeLeague.PRO,
								Week = (uint)Identifier.Instance.Day - 7,
								}, this);
					}
				}
				// Filtering for the current day refills ListMatchCalendarLine; the filter-done
				// event wired in the constructor then sets listReady once 16 lines are present.
				MatchCalendarView.Init(Identifier.Instance.IdWorld, Identifier.Instance.IdTeam, true, Identifier.Instance.Season);
				MatchCalendarView.FilterDataGrid(TypeLeague.PRO, Identifier.Instance.Season, 0, (uint)Identifier.Instance.Day);
				progressText.Text = new LocalizedString("LOADING", false).LocalizedValue;
				matchProgress.Value = 0;
				MatchCalendarView.DateMatch = "Refresh";
				week.Text = MatchCalendarView.DateMatch;
				CommandManager.InvalidateRequerySuggested();
				// Column 6 is shown only from day 24 on, the play-off days.
				if ((int)Identifier.Instance.Day > 23)
					DataGridCalendar.Columns[6].Visibility = Visibility.Visible;
				else
					DataGridCalendar.Columns[6].Visibility = Visibility.Collapsed;
				base.Show();

				// Started from the UI thread, so bw_ProgressChanged runs there while MatchWorker
				// runs on a pool thread.
				var bw = new BackgroundWorker { WorkerSupportsCancellation = false, WorkerReportsProgress = true };
				bw.ProgressChanged += bw_ProgressChanged;
				bw.RunWorkerCompleted += bw_RunWorkerCompleted;
				bw.DoWork += MatchWorker;
				bw.RunWorkerAsync();
				security = true;
			}
		}

		private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			progressText.Text = new LocalizedString("CHANGE_WEEK", false).LocalizedValue;
			// Shown after MatchWorker returns, that is once the hour is no longer 23.
			matchProgress.Value = 18;
		}

		private bool listReady;
		/// <summary>
		/// Count of ServerWorker runs that finished with a match id, updated with Interlocked.
		/// </summary>
		private int nbMatchPlayed;
		/// <summary>
		/// Count of ServerWorker instances started and not yet completed; incremented by
		/// MatchWorker, decremented on completion, both with Interlocked.
		/// </summary>
		private int nbConections;

		private void ssm_Completed(object sender, SelectStatMatchCompletedEventArgs e)
		{
			// Replaces the list MatchWorker reads to decide how many matches still need a
			// connection.
			listMatch = ((SqlDictionary<SqlStatMatch>)e.Result).DataList;
		}

		public override void Hide()
		{
			// Clearing both stops queuing of further pipe events and lets the next Show rebuild
			// the page.
			userOnPage = false;
			security = false;
			base.Hide();
		}

		private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// UserState is the TypeChange that MatchWorker attached to the forwarded change.
			var typeChange = (TypeChange)e.UserState;
			// Refilters until the grid holds exactly 16 lines, so lookups below see the whole day.
			while (MatchCalendarView.ListMatchCalendarLine.Count != 16)
			{
				MatchCalendarView.FilterDataGrid(TypeLeague.PRO, Identifier.Instance.Season, 0, (uint)Identifier.Instance.Day);
			}
			// Score changes pack match id and score as id * 1000 + score: 42003 gives value 3 and
			// idMatch (42003 - 3) / 1000 = 42. STATUS and DONE carry the match id itself.
			int value = e.ProgressPercentage % 1000;
			int idMatch = typeChange == TypeChange.SCOREHOME || typeChange == TypeChange.SCOREVISITOR ? (e.ProgressPercentage - value) / 1000 : e.ProgressPercentage;
			// The other leagues' matches of the day report on the same pipe; the grid shows this
			// league's only.
			var line = MatchCalendarView.ListMatchCalendarLine.FirstOrDefault(m => (long)m.GetId() == idMatch);
			if (line != null)
			{
				switch (typeChange)
				{
					case TypeChange.STATUS:
						line.StatusMatch = TypeStatus.RUNNING;
						break;
					case TypeChange.SCOREHOME:
						line.ScoreLocal = (uint)value;
						break;
					case TypeChange.SCOREVISITOR:
						line.ScoreVisitor = (uint)value;
						break;
					case TypeChange.DONE:
						line.StatusMatch = TypeStatus.DONE;
						break;
				}
			}
			// A match counts as finished when DONE or FAILED; the bar and the "n/16" text show
			// that count.
			var percent = MatchCalendarView.ListMatchCalendarLine.Count(match => match.StatusMatch == TypeStatus.DONE || match.StatusMatch == TypeStatus.FAILED);
			progressText.Text = new LocalizedString("MATCHES_DONE", false).LocalizedValue + percent + "/16";
			matchProgress.Value = percent;
			if (percent == 16)
				progressText.Text = new LocalizedString("UPDATE_STAT_DATA", false).LocalizedValue;
			CommandManager.InvalidateRequerySuggested();
			// Refreshes the grid so that the line properties changed above are redrawn.
			DataGridCalendar.Items.Refresh();
		}

		public static readonly DependencyProperty SelectedMatchProperty = DependencyProperty.Register("SelectedAutoMatch",
				typeof(SqlStatMatch), typeof(MatchCalendar), new PropertyMetadata(null));

		private List<SqlStatMatch> listMatch = new List<SqlStatMatch>();

		private void MatchWorker(object sender, DoWorkEventArgs e)
		{
			// weeksToLoad counts the running or planned matches from the query, or 4 when the
			// query has not filled listMatch yet.
			Thread.Sleep(3000);
			int weeksToLoad = listMatch.Count != 0 ? listMatch.FindAll(m => m.TypeStatus == TypeStatus.RUNNING || m.TypeStatus == TypeStatus.PLANNED).Count : 4;
			nbMatchPlayed = 0;
			changeToDo = false;
			// Busy-waits until the grid has been filled with 16 lines.
			do
			{
			} while (!listReady);
			var bw = new BackgroundWorker();
			// The loop lasts only while the hour is 23; bw keeps just the most recently started
			// worker.
			while (Identifier.Instance.Hour == 23)
			{
				// At most four connections at once, at least one: with weeksToLoad 16 and 14
				// played nbLoad is 2; with all played it is 1.
				int nbLoad = Math.Min(4, weeksToLoad - nbMatchPlayed);
				if (nbLoad == 0) nbLoad = 1;
				if (nbConections < nbLoad)
				{
					bw = new BackgroundWorker { WorkerSupportsCancellation = true, WorkerReportsProgress = true };
					bw.DoWork += ServerWorker;
					bw.ProgressChanged += bw_ProgressChangedMatch;
					bw.RunWorkerCompleted += bw_ServerWorkerCompleted;
					bw.RunWorkerAsync();
					Interlocked.Increment(ref nbConections);
				}
				if (changeToDo == true)
				{
					// Changes are forwarded one per loop pass, in arrival order, through
					// ReportProgress to the UI thread. The listeners' handlers add to the list from
					// pool threads, so it is read and emptied under its lock.
					lock (changes)
					{
						if (changes.Count() != 0)
						{
							(sender as BackgroundWorker).ReportProgress(changes[0].newValue, changes[0].typeChange);
							changes.RemoveAt(0);
						}
						if (changes.Count() == 0)
						{
							changeToDo = false;
						}
					}
				}
				// When the application is gone or the scheduler state is OFF, the worker thread
				// aborts itself.
				if (Application.Current == null || (SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.OFF)
				{
					Thread.CurrentThread.Abort();
					bw.CancelAsync();
				}
				// Replaces the fallback of 4 once the query result has arrived.
				if (4 == weeksToLoad && listMatch.Count != 0)
				{
					weeksToLoad = listMatch.FindAll(m => m.TypeStatus == TypeStatus.RUNNING || m.TypeStatus == TypeStatus.PLANNED).Count;
				}
			}
			// Cancels only the last worker started; earlier ones end when their pipe receives
			// "EndMatch".
			bw.CancelAsync();
		}

		private void bw_ProgressChangedMatch(object sender, ProgressChangedEventArgs e)
		{
			// Runs on the UI thread; events arriving after Hide are dropped.
			if (userOnPage)
			{
				var ch = new Change();
				ch.newValue = e.ProgressPercentage;
				ch.typeChange = (TypeChange)e.UserState;
				lock (changes)
				{
					changes.Add(ch);
					changeToDo = true;
				}
			}
		}

		private void bw_ServerWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			try
			{
				if (userOnPage)
				{
					var ch = new Change();
					// If ServerWorker threw, reading e.Result throws; the empty catch then skips
					// the DONE change and the played count, but nbConections still drops.
					ch.newValue = (int)e.Result;
					ch.typeChange = TypeChange.DONE;
					lock (changes)
					{
						changes.Add(ch);
						changeToDo = true;
					}
				}
				Interlocked.Increment(ref nbMatchPlayed);
			}
			catch (Exception) { }
			Interlocked.Decrement(ref nbConections);
		}

		private void ServerWorker(object sender, DoWorkEventArgs e)
		{
			string input;

			// Each worker opens its own instance of the same pipe name; up to 6 server instances
			// may exist at once.
			NamedPipeServerStream namedPipeServer = new NamedPipeServerStream("ClientMatchPipe", PipeDirection.InOut, 6);
			try
			{
				StreamString streamString = new StreamString(namedPipeServer);

				if (!namedPipeServer.IsConnected)
					namedPipeServer.WaitForConnection();

				// The client's first message is the match id, which becomes the result and is
				// reported as STATUS.
				input = streamString.ReadString();
				e.Result = int.Parse(input);
				(sender as BackgroundWorker).ReportProgress(int.Parse(input), TypeChange.STATUS);

				int lastHomeScore = 0;
				int lastAwayScore = 0;

				input = streamString.ReadString();
				// Each later message is "home/away" scores, answered with "Next", or
				// "EndScheduler" when the scheduler is off, until "EndMatch".
				while (!input.Equals("EndMatch"))
				{
					if (Application.Current == null || (SchedulerState)Application.Current.Properties["SchedulerState"] == SchedulerState.OFF)
					{
						streamString.WriteString("EndScheduler");
						Thread.CurrentThread.Abort();
					}
					else
						streamString.WriteString("Next");
					string[] scores = input.Split("/".ToCharArray());

					// Only changed scores are reported; starting from 0 means an initial 0 is
					// never sent.
					if (lastHomeScore != int.Parse(scores[0]))
					{
						lastHomeScore = int.Parse(scores[0]);
						(sender as BackgroundWorker).ReportProgress((int)e.Result * 1000 + lastHomeScore, TypeChange.SCOREHOME);
					}
					if (lastAwayScore != int.Parse(scores[1]))
					{
						lastAwayScore = int.Parse(scores[1]);
						(sender as BackgroundWorker).ReportProgress((int)e.Result * 1000 + lastAwayScore, TypeChange.SCOREVISITOR);
					}
					input = streamString.ReadString();
				}
			}
			finally
			{
				// The pipe is closed on every exit, including aborts and parse errors.
				namedPipeServer.Close();
			}
		}

		/// <summary>
		/// Filled by completion and progress handlers and emptied by MatchWorker, always under a
		/// lock on the list itself.
		/// </summary>
		private List<Change> changes = new List<Change>();

		private bool changeToDo;

		private enum TypeChange { Undefined = 0, STATUS, SCOREHOME, SCOREVISITOR, DONE };

		/// <summary>
		/// newValue holds the match id for STATUS and DONE, and the packed id * 1000 + score for
		/// score changes.
		/// </summary>
		private struct Change
		{
			public int newValue;
			public TypeChange typeChange;
		}
	}
}
