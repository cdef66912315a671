/*
 * A view model for a leaders screen that keeps three filters (league, season, match type) and four
 * collections of leader controls: team and player, each split into offense and defense. Setting
 * any filter raises a property change and, while AreRequestActivated is true, rebuilds all four
 * collections through InitLeaders. Seasons and league come from the Identifier singleton, both
 * through an explicit Init call and through its PropertyChanged events, which the constructor
 * subscribes to. In design mode the collections are filled with placeholder controls that have no
 * filters set.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;
using Client.DataView;
using Server.Sql;

namespace Client.DataView
{
    /// <summary>
    /// Leaders view
    /// </summary>
    public class LeadersView : DataView
    {
        /// <summary>
        /// Stays null until Init runs or Identifier reports an AvailableSeasons change.
        /// </summary>
        private ObservableCollection<uint> _AvailableSeasons;
        private TypeLeague _SelectedLeague = TypeLeague.PRO;
        private CommonView _commonView = CommonView.Instance;
        /// <summary>
        /// Null means no season is chosen, and InitLeaders leaves the collections untouched while
        /// it stays null.
        /// </summary>
        private uint? _SelectedSeason = null;
        /// <summary>
        /// Starts at the enum's default value until a caller sets it.
        /// </summary>
        private TypeMatch _SelectedTypeMatch;

        /// <summary>
        /// Only the constructor assigns these, so the same instances live for the view's lifetime
        /// and InitLeaders refills them with Clear and Add, which raises CollectionChanged on the
        /// existing instances.
        /// </summary>
        public ObservableCollection<UserControl> OffenseLeaders { get; private set; }
        public ObservableCollection<UserControl> DefenseLeaders { get; private set; }

        public ObservableCollection<UserControl> OffensePlayerLeaders { get; private set; }
        public ObservableCollection<UserControl> DefensePlayerLeaders { get; private set; }

        public TypeLeague SelectedLeague
        {
            get
            {
                return _SelectedLeague;
            }
            set
            {
                // There is no equality check, so assigning the current league again still raises
                // the change and rebuilds every leader list.
                _SelectedLeague = value;
                RaisePropertyChanged("SelectedLeague");
                if (AreRequestActivated) InitLeaders();
            }
        }

        public CommonView CommonView
        {
            get { return _commonView; } 
            // Defaults to the CommonView singleton, and assigning a new value raises no property
            // change.
            set { _commonView = value; }
        }

        /// <summary>
        /// Fixed list of the three selectable leagues, in the order PRO, UNIVERSITY, HIGH_SCHOOL.
        /// </summary>
        public ParameterLocalizedList<TypeLeague> AvailableLeagues { get; private set; }

        public ObservableCollection<uint> AvailableSeasons
        {
            get
            {
                return _AvailableSeasons;
            }
            set
            {
                // Stores the reference it is given, so after Init this is the Identifier's own
                // collection rather than a copy of it.
                _AvailableSeasons = value;
                RaisePropertyChanged("AvailableSeasons");
            }
        }
        public uint? SelectedSeason
        {
            get
            {
                return _SelectedSeason;
            }
            set
            {
                _SelectedSeason = value;
                RaisePropertyChanged("SelectedSeason");
                // A new season rebuilds the lists only when requests are active; assigning null
                // keeps the lists as they were.
                if (AreRequestActivated) InitLeaders();
            }
        }

        public TypeMatch SelectedTypeMatch
        {
            get
            {
                return _SelectedTypeMatch;
            }
            set
            {
                _SelectedTypeMatch = value;
                RaisePropertyChanged("SelectedTypeMatch");
                // Match type is the third filter passed to every control InitLeaders creates.
                if (AreRequestActivated) InitLeaders();
            }
        }

        /// <summary>
        /// Views d'initialization
        /// </summary>
        public LeadersView()
        {           
            OffenseLeaders = new ObservableCollection<UserControl>();
            DefenseLeaders = new ObservableCollection<UserControl>();

            OffensePlayerLeaders = new ObservableCollection<UserControl>();
            DefensePlayerLeaders = new ObservableCollection<UserControl>();


            

            AvailableLeagues = new ParameterLocalizedList<TypeLeague>();
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.PRO));
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.UNIVERSITY));
            AvailableLeagues.Add(new ParameterLocalized(TypeLeague.HIGH_SCHOOL));

            // With requests off, the filter setters in Init and the Identifier handler only update
            // values and do not build controls until AreRequestActivated is turned on.
            AreRequestActivated = false;

            // A fresh DependencyObject is enough to ask WPF whether the code runs inside a
            // designer.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                OffenseLeaders.Clear();
                OffenseLeaders.Add(new TeamLeaders());
                OffenseLeaders.Add(new TeamLeaders());
                OffenseLeaders.Add(new TeamLeaders());

                DefenseLeaders.Clear();
                DefenseLeaders.Add(new TeamLeaders());
                DefenseLeaders.Add(new TeamLeaders());
                DefenseLeaders.Add(new TeamLeaders());

                OffensePlayerLeaders.Clear();
                OffensePlayerLeaders.Add(new PlayerLeader());
                OffensePlayerLeaders.Add(new PlayerLeader());
                OffensePlayerLeaders.Add(new PlayerLeader());

                DefensePlayerLeaders.Clear();
                DefensePlayerLeaders.Add(new PlayerLeader());
                DefensePlayerLeaders.Add(new PlayerLeader());
                DefensePlayerLeaders.Add(new PlayerLeader());
            }

            // Keeps the seasons list and the selected league in step with Identifier for as long
            // as this view exists.
            Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AvailableSeasons")
            {
                AvailableSeasons = Identifier.Instance.AvailableSeasons;
            }
            // An Undefined league from Identifier is ignored, so the current selection stays in
            // place.
            if (e.PropertyName == "TypeLeague" && Identifier.Instance.TypeLeague != TypeLeague.Undefined)
            {
                SelectedLeague = Identifier.Instance.TypeLeague;
            }
        }

        /// <summary>
        /// Pulls the current seasons list, league and season from Identifier into the view.
        /// </summary>
        public void Init()
        {
            AvailableSeasons = Identifier.Instance.AvailableSeasons;

            SelectedLeague = Identifier.Instance.TypeLeague;
            // With requests active, this and the league setter above each rebuild the lists, so
            // InitLeaders can run twice: first with the new league and the old season, then with
            // both new.
            SelectedSeason = (uint)Identifier.Instance.Season;
        }




        /// <summary>
        /// Every control shares the current match type, league and season; the season is narrowed
        /// to ushort for the control, and only the header key and leader type differ between
        /// entries.
        /// </summary>
        private void InitLeaders()
        {
            if (SelectedSeason != null)
            {
                // 
                //   TEAM LEADERS
                // 

                OffenseLeaders.Clear();
                OffenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("TOTAL_OFFENSE"), TypeLeaderTeam = TypeLeaderTeam.TOTAL_OFFENSE_OFF });
                OffenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("PASSING"), TypeLeaderTeam = TypeLeaderTeam.PASSING_OFF });
                OffenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("RUSHING"), TypeLeaderTeam = TypeLeaderTeam.RUSHING_OFF });

                OffensePlayerLeaders.Clear();
                OffensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("PASSING"), TypeLeaderPlayer = TypeLeaderPlayer.PASSING_COM_TOT });
                OffensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("RUSHING"), TypeLeaderPlayer = TypeLeaderPlayer.RUSH_YDS });
                OffensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("RECEIVING"), TypeLeaderPlayer = TypeLeaderPlayer.RECEPT_YDS_TOT });

                DefenseLeaders.Clear();
                // The defensive team entries reuse the offensive header keys, and only the _DEF
                // leader types tell them apart.
                DefenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("TOTAL_OFFENSE"), TypeLeaderTeam = TypeLeaderTeam.TOTAL_OFFENSE_DEF });
                DefenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("PASSING"), TypeLeaderTeam = TypeLeaderTeam.PASSING_DEF });
                DefenseLeaders.Add(new TeamLeaders { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, Header = new LocalizedString("RUSHING"), TypeLeaderTeam = TypeLeaderTeam.RUSHING_DEF });

                DefensePlayerLeaders.Clear();
                // Only the defensive player leaders set IsStatCountEnable to true, while every
                // other leader control keeps its default.
                DefensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, IsStatCountEnable = true, Header = new LocalizedString("TACKLES"), TypeLeaderPlayer = TypeLeaderPlayer.TACKLE });
                DefensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, IsStatCountEnable = true, Header = new LocalizedString("SACKS"), TypeLeaderPlayer = TypeLeaderPlayer.SACK });
                DefensePlayerLeaders.Add(new PlayerLeader { TypeMatch = SelectedTypeMatch, League = SelectedLeague, Season = (ushort)SelectedSeason, IsStatCountEnable = true, Header = new LocalizedString("INTERCEPTIONS"), TypeLeaderPlayer = TypeLeaderPlayer.INTERCEPTION_PASS });
            }
        }

    }
}
