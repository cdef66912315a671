/*
 * Loads and shows per-club player statistics for the current team, world, match type and season.
 * Changing the match type or season calls GetPlayersStat, which sends a GetFullStat request only
 * when requests are enabled, a season is set and the team and world ids are non-zero. The
 * completion handler replaces StatCategories with one StatRanking per result key and stops the
 * loading indicator. Init copies the team id from Identifier; setting TeamId alone sends no
 * request.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Tool;
using Server.Sql.Tool.Stat;
using System.Collections.ObjectModel;

namespace Client.DataView
{
    public class ClubStatisticsView : DataView
    {
        private ulong _TeamId;
        /// <summary>
        /// Setting this only raises change notification; it does not reload statistics.
        /// </summary>
        public ulong TeamId
        {
            get { return _TeamId; }
            set
            {
                _TeamId = value;
                RaisePropertyChanged("TeamId");
            }
        }

        private TypeMatch _SelectedTypeMatch;
        /// <summary>
        /// Each assignment, even of the same value, triggers a new statistics request.
        /// </summary>
        public TypeMatch SelectedTypeMatch
        {
            get { return _SelectedTypeMatch; }
            set
            {
                _SelectedTypeMatch = value;
                RaisePropertyChanged("SelectedTypeMatch");
                GetPlayersStat();
            }
        }

        private uint? _SelectedSeason = null;
        /// <summary>
        /// While this is null, GetPlayersStat sends nothing.
        /// </summary>
        public uint? SelectedSeason
        {
            get { return _SelectedSeason; }
            set
            {
                _SelectedSeason = value;
                RaisePropertyChanged("SelectedSeason");
                GetPlayersStat();
            }
        }

        /// <summary>
        /// The collection instance is kept for binding; only its contents are replaced.
        /// </summary>
        public ObservableCollection<UserControl> StatCategories
        {
            get;
            private set;
        }

        GetFullStat getFullStat = new GetFullStat();

        private CommonView _commonView = CommonView.Instance;

        public ClubStatisticsView()
        {
            StatCategories = new ObservableCollection<UserControl>();
            // Seven empty rankings give the designer something to render.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
                StatCategories.Add(new StatRanking());
            }
        }

        public CommonView CommonView
        {
            get { return _commonView; }
            set { _commonView = value; }
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the "IdTeam" change is handled; other property names are ignored.
            if( e.PropertyName == "IdTeam" )
            {
                TeamId = Identifier.Instance.IdTeam;
            }
        }
        private void GetFullStatCompleted(object sender, GetFullStatCompletedEventArgs e)
        {
            // The request was sent with this instance as its state, so completions carrying any
            // other state are skipped entirely.
            if (e.UserState == this)
            {
                if (e.Error != null)
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                else
                {
                    // Old rankings are removed first, so the view ends with exactly one entry per
                    // key in the result.
                    StatCategories.Clear();
                    foreach (var item in e.Result.Keys)
                    {                        
                        StatCategories.Add(new StatRanking()
                        {
                            Header = item,
                            Stats = new ObservableCollection<RankLine>(e.Result[item])
                        });
                    }
                }
                // Runs on error and on success, matching the StartWaiting made before the request.
                LoadingManager.Instance.StopWaiting();
            }
        }

        public void Init()
        {
            TeamId = Identifier.Instance.IdTeam;
        }

        public void GetPlayersStat()
        {
            if (AreRequestActivated)
            {
                if (SelectedSeason != null && TeamId != 0)
                {
                    // A fresh request object is made for each call, with the handler attached to
                    // it before DoWork.
                    getFullStat = new GetFullStat();
                    getFullStat.Completed += GetFullStatCompleted;
                    // With no world id nothing is sent and the loading indicator is not started.
                    if (Identifier.Instance.IdWorld != 0)
                    {
                        LoadingManager.Instance.StartWaiting();
                        getFullStat.DoWork(new SqlFilterStatAgrPlayer()
                        {
                            IdTeam = TeamId,
                            TypeMatch = SelectedTypeMatch,
                            Season = SelectedSeason
                        }, this, Identifier.Instance.IdWorld);
                    }
                }
            }
        }
    }
}
