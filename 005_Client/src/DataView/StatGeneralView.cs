/*
 * View-model for the general statistics page: it requests a page of ranked player stats from the
 * server for a chosen league, season, match type and ranking range, then rebuilds one StatRanking
 * control per stat group. Changing the league, season or range calls GetData, while changing the
 * match type calls Init, which reloads season and league from Identifier and requests again
 * through their setters. GetData does nothing unless AreRequestActivated is set and a season is
 * chosen, and each call replaces the request object so that only the newest request's handler
 * stays attached. Completed results are used only when their user state is this instance.
 */
using System;
using System.ComponentModel;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Tool;
using Server.Sql.Tool.Stat;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Client.DataView
{
	public class StatGeneralView : DataView
	{
		#region fields

		private GetFullStat getFullStat = new GetFullStat();

		/// <summary>
		/// PRO until Init copies the league from Identifier.
		/// </summary>
		private TypeLeague _SelectedLeague = TypeLeague.PRO;
		private ObservableCollection<UserControl> _StatCategories;
		private ObservableCollection<uint> _AvailableSeasons;
		private uint? _SelectedSeason = null;
		private TypeMatch _SelectedTypeMatch;
		/// <summary>
		/// First rank of the shown page, starting at 1; each page covers RangeWidth ranks.
		/// </summary>
		private ushort _SelectedRange = 1;
		private String _SelectedRangeDisplay;
		private CommonView _commonView = Client.DataView.CommonView.Instance;

		#endregion fields

		#region properties

		public ObservableCollection<UserControl> StatCategories {
			get { return _StatCategories; }
			set {
				_StatCategories = value;
				RaisePropertyChanged("StatCategories"); } }

		public TypeLeague SelectedLeague
		{
			get { return _SelectedLeague; }
			set {
				_SelectedLeague = value;
				RaisePropertyChanged("SelectedLeague");
				GetData();
			}
		}

		public ParameterLocalizedList<TypeLeague> AvailableLeagues { get; private set; }

		public ObservableCollection<uint> AvailableSeasons {
			get { return _AvailableSeasons; }
			set { _AvailableSeasons = value; RaisePropertyChanged("AvailableSeasons"); } }

		public uint? SelectedSeason
		{
			get { return _SelectedSeason; }
			set {
				_SelectedSeason = value;
				RaisePropertyChanged("SelectedSeason");
				GetData();
			}
		}

		public TypeMatch SelectedTypeMatch {
			get { return _SelectedTypeMatch; }
			set {
				_SelectedTypeMatch = value;
				RaisePropertyChanged("SelectedTypeMatch");
				// Calls Init instead of GetData, so a new match type also resets league and season
				// to the values held in Identifier.
				Init();
			} }

		public ushort SelectedRange
		{
			get { return _SelectedRange; }
			set
			{
				// A zero is ignored, so the range never starts below 1.
				if (value > 0)
				{
					_SelectedRange = value;
					RaisePropertyChanged("SelectedRange");
					// For example 11 gives "11 - 20" when RangeWidth is 10.
					SelectedRangeDisplay = String.Format("{0} - {1}", value, value + RangeWidth - 1);
					GetData();
				}
			}
		}

		public string SelectedRangeDisplay { get { return _SelectedRangeDisplay; } set {
			_SelectedRangeDisplay = value; RaisePropertyChanged("SelectedRangeDisplay"); } }
		

		public CommonView CommonView
		{
			get { return _commonView; }
			set { _commonView = value; }
		}
		#endregion properties

		#region constructor

		public const ushort RangeWidth = 10;

		public StatGeneralView()
		{
			// Runs before AreRequestActivated is set to false just below, so this range change
			// sends no request once the constructor has finished.
			SelectedRange = 1;
			AvailableLeagues = new ParameterLocalizedList<TypeLeague>();

			// add the different choices
			AvailableLeagues.Add(new ParameterLocalized(TypeLeague.PRO));
			AvailableLeagues.Add(new ParameterLocalized(TypeLeague.UNIVERSITY));
			AvailableLeagues.Add(new ParameterLocalized(TypeLeague.UNIVERSITY));

			AreRequestActivated = false;

			StatCategories = new ObservableCollection<UserControl>();

			// get stat is done at the init effecitve. 
			if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
			{
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
				StatCategories.Add(new StatRanking());
			}
			else
			{
				getFullStat.Completed += GetFullStatCompleted;
			}

			// just set all the required property
			Client.Utils.Identifier.Instance.PropertyChanged += Instance_PropertyChanged;
		}

		/// <summary>
		/// Moves forward one page; for example 1 becomes 11 and triggers a request.
		/// </summary>
		public void UpRange()
		{
			SelectedRange += RangeWidth;
		}

		public void DownRange()
		{
			// At 1 nothing happens; from 11 the range goes back to 1.
			if (SelectedRange > 1)
			{
				SelectedRange -= RangeWidth;
			}

		}

		#endregion constructor

		#region method

		/// <summary>
		/// Refreshes the season list whenever Identifier reports a new one.
		/// </summary>
		private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "AvailableSeasons")
			{
				AvailableSeasons = Client.Utils.Identifier.Instance.AvailableSeasons;
			}
		}

		public delegate void OnComplete();

		public event OnComplete OnFullStatComplete;

		/// <summary>
		/// Event when all the stat are download, then do something to refilled Categories
		/// </summary>
		private void GetFullStatCompleted(object sender, GetFullStatCompletedEventArgs e)
		{

			// Results started by another instance are not applied here, and the waiting indicator
			// is left alone.
			if (e.UserState == this)
			{
				if (e.Error != null)
				{
					FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
				}
				else
				{
					var _Results = e.Result;

					// Fixes the display order of the categories; groups missing from the result
					// keys are skipped, so fewer than twelve rankings can appear.
					SqlStatGroup[] StatGroupToLoad = new SqlStatGroup[]{
						SqlStatGroup.SACK,
						SqlStatGroup.INTERCEPTION,
						SqlStatGroup.PASSING,
						SqlStatGroup.RUSHING,
						SqlStatGroup.RECEIVING,
						SqlStatGroup.DEFENSE,
						SqlStatGroup.BLOCKING,
						SqlStatGroup.PUNT_RETURN,
						SqlStatGroup.PUNT,
						SqlStatGroup.KICKING,
						SqlStatGroup.FIELD_GOAL,
						SqlStatGroup.KICKOFF_RETURN
					};

					StatCategories.Clear();
					foreach (var StatGroup in StatGroupToLoad)
					{
						// Finds the header by its StatGroup rather than by key identity, and takes
						// the first match if more than one exists.
						var _Header = _Results.Keys.FirstOrDefault(f => f.StatGroup == StatGroup);
						if (_Header != null)
						{
							StatCategories.Add(new StatRanking()
								{
									Header = _Header,
									Stats = new ObservableCollection<RankLine>(e.Result[_Header])
								});
						}
					}
				}
				// Reached on both error and success, matching the StartWaiting call in GetData.
				LoadingManager.Instance.StopWaiting();
			}

			// always call the event (event if it's not our request)
			// this case should never append (neither UI allow user to access stat from another world)
			if (OnFullStatComplete != null)
				OnFullStatComplete();
		}

		/// <summary>
		/// Each of the two setters below calls GetData, so a full Init can send up to two requests;
		/// the second replaces the first request object.
		/// </summary>
		public void Init()
		{
			// Initilize the list of season first, then selected the current league
			// with the current season.

			AvailableSeasons = Client.Utils.Identifier.Instance.AvailableSeasons;
			SelectedLeague = Identifier.Instance.TypeLeague;
			SelectedSeason = (uint)Identifier.Instance.Season;
		}

		/// <summary>
		/// Start the process to get stats from server
		/// </summary>
		private void GetData()
		{
			// With requests turned off or no season chosen, the current categories are left as
			// they are.
			if (AreRequestActivated && SelectedSeason != null)
			{
				// Cleared before the request, so the page stays empty until results arrive or an
				// error is shown.
				StatCategories.Clear();
				// A new request object each time; the earlier one's handler is detached so only
				// the latest request's results are applied.
				getFullStat.Completed -= GetFullStatCompleted;
				getFullStat = new GetFullStat();
				getFullStat.Completed += GetFullStatCompleted;

				// Without a world id nothing is sent, so waiting starts only with the request.
				if (Identifier.Instance.IdWorld > 0)
				{
					LoadingManager.Instance.StartWaiting();
					// Asks for RangeWidth rows starting at SelectedRange and passes this as the
					// user state, which GetFullStatCompleted checks.
					getFullStat.DoWork(new SqlFilterStatAgrPlayer
					{
						Season = SelectedSeason.Value,
						League = SelectedLeague,
						Start = SelectedRange,
						TypeMatch = SelectedTypeMatch,
						Count = RangeWidth
					}, this, Identifier.Instance.IdWorld);
				}
			}
		}

		

		#endregion method
	}
}
