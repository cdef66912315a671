/*
 * Loads a team's aggregate stats and full team, and the same for an optional opponent, then raises
 * OnStatsCompleted once all answers are in. Requests start only after OnShow, which sets the
 * title, resets the count and calls GetContent and GetOpponentContent; later changes of team,
 * opponent, season or match type send them again. Each side adds 2 to a shared counter, from
 * answers or by counting skipped requests, and the event fires at 4. In last-match mode both
 * sides' stats are built from the last match summary. ManageOpponentStat copies opponent values
 * into the team's stat lines.
 */
using System;
using System.Linq;

using System.ComponentModel;
using System.Windows;

using Server.Sql.Object;
using Server.Sql;
using Client.Utils;
using Server.Sql.Filter;
using DataBaseLite;
using Client.PageControls.Standing;
using SLReplay;
using Client.DataView;
using Client.PageControls;
using DataBaseLite.Handler;

namespace Client
{
    public class TeamSheetSimplifiedView : Client.DataView.DataView
    {
        /// <summary>
        /// Completion units needed before OnStatsCompleted fires: 2 from the team side and 2 from
        /// the opponent side, counted when an answer arrives or directly for a request that is not
        /// sent.
        /// </summary>
        private const Int32 waitedStates = 4;

        private ulong m_IdTeam = 0;
        public ulong IdTeam
        {
            get { return m_IdTeam; }
            set
            {
                // Only a real change starts a new load; setting the same id again sends nothing.
                if (m_IdTeam != value)
                {
                    m_IdTeam = value;
                    RaisePropertyChanged("IdTeam");
                    GetContent();
                }
            }
        }

        private ulong m_IdTeamOpponent = 0;
        public ulong IdTeamOpponent
        {
            get { return m_IdTeamOpponent; }
            set
            {
                // Changing the opponent reloads only the opponent side.
                if (m_IdTeamOpponent != value)
                {
                    m_IdTeamOpponent = value;
                    RaisePropertyChanged("IdTeamOpponent");
                    GetOpponentContent();
                }
            }
        }

        private TypeMatch _SelectedTypeMatch;
        public TypeMatch SelectedTypeMatch
        {
            get { return _SelectedTypeMatch; }
            set
            {
                _SelectedTypeMatch = value;
                RaisePropertyChanged("SelectedTypeMatch");
                RaisePropertyChanged("TypeMatchLabel");
                // Both sides depend on the match type, so both are reloaded; before OnShow these
                // calls send nothing.
                GetContent();
                GetOpponentContent();
            }
        }

        private uint? _SelectedSeason = null;
        public uint? SelectedSeason
        {
            get { return _SelectedSeason; }
            set
            {
                _SelectedSeason = value;
                RaisePropertyChanged("SelectedSeason");
                RaisePropertyChanged("MainStatLabel");
                // Both sides depend on the season, so both are reloaded.
                GetContent();
                GetOpponentContent();
            }
        }

        private SqlStatAgrTeam m_StatAgrTeam = null;
        public SqlStatAgrTeam StatAgrTeam
        {
            get { return m_StatAgrTeam; }
            set
            {
                if (m_StatAgrTeam != value)
                {
                    m_StatAgrTeam = value;
                    RaisePropertyChanged("StatAgrTeam");
                    RaisePropertyChanged("StatAgrTeam");
                    // OffStats and DefStats are raised as well, so bindings on them refresh with
                    // the new object.
                    RaisePropertyChanged("OffStats");
                    RaisePropertyChanged("DefStats");
                    // Runs the copy whenever the team stats change, so opponent values are filled
                    // whichever of the two stat objects arrives last.
                    ManageOpponentStat();
                }
            }
        }

        private SqlStatAgrTeam m_OpponentStatAgrTeam = null;
        public SqlStatAgrTeam OpponentStatAgrTeam
        {
            get { return m_OpponentStatAgrTeam; }
            set
            {
                if (m_OpponentStatAgrTeam != value)
                {
                    m_OpponentStatAgrTeam = value;
                    RaisePropertyChanged("OpponentStatAgrTeam");
                    ManageOpponentStat();
                }
            }
        }

        private FullTeam _FullTeam = null;
        public FullTeam FullTeam
        {
            get { return _FullTeam; }
            set
            {
                _FullTeam = value;
                RaisePropertyChanged("FullTeam");
            }
        }

        private FullTeam m_FullTeamOpponent = null;
        public FullTeam FullTeamOpponent
        {
            get { return m_FullTeamOpponent; }
            set
            {
                if (m_FullTeamOpponent != value)
                {
                    m_FullTeamOpponent = value;
                    RaisePropertyChanged("FullTeamOpponent");
                }
            }
        }

        public delegate void CompletedCallback();

        /// <summary>
        /// Shared count of completion units for the current load, reset by OnShow and each time it
        /// reaches waitedStates.
        /// </summary>
        private Int32 _completedStates = 0;

        Client.Utils.LocalizedString _textTitle = new Client.Utils.LocalizedString("", false);
        public Client.Utils.LocalizedString TextTitle
        {
            get { return _textTitle; }
            set { _textTitle = value; RaisePropertyChanged("TextTitle"); }
        }

        GetMatchSumary getMatchSumary = new GetMatchSumary();
        MatchSummary _matchSumary = new MatchSummary();
        bool _bUseLastMatch = false;
        public TeamSheetSimplifiedView()
        {
            // Requests stay off until OnShow, so setting ids, season or match type while the view
            // is set up sends nothing.
            AreRequestActivated = false;
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                StatAgrTeam = new SqlStatAgrTeam()
                {
                    TeamProfile = "Charlottesville Irish", VictoryDefeatNeutral = "0-0-0", Stadium = "IrishField", LastGame = "(V) 29 - 7 VS Rockford Lumbermen",
                    RawOffStat = "30|384.7|258.95|125.75|4.5|3|3|1", RawOffRank = "17|54|34|77|25|13|24|1", RawDefStat = "11.5|290|184.1|105.9|2|1|2|1", RawDefRank = "13|14|18|27|17|36|69|1", RawSeasonWin = "1|2|3|4"
                };
                return;
            }
            // Subscribes the initial summary request; GetOpponentContent replaces it with a fresh,
            // subscribed instance for each last-match load.
            getMatchSumary.Completed += new EventHandler<GetMatchSumaryCompletedEventArgs>(GetMatchSumaryCompleted);
            
        }

        public void OnShow(bool bUseLastMatch)
        {
            _bUseLastMatch = bUseLastMatch;
            if ( bUseLastMatch )
            {
                TextTitle = new Client.Utils.LocalizedString("SUMMARY_LAST_MATCH_LABEL");
            }
            else
            {
                // Outside last-match mode the title depends on whether an opponent is set: a
                // match-up title if so, the season title otherwise.
                if ( IdTeamOpponent != 0 )
                    TextTitle = new Client.Utils.LocalizedString("MATCH_UP");
                else
                    TextTitle = new Client.Utils.LocalizedString("THIS_SEASON_LABEL");
            }
            AreRequestActivated = true;
            // Reset before any request so the units of this load are counted from zero.
            _completedStates = 0;
            GetContent();
            GetOpponentContent();
        }

        public void GetContent()
        {
            if (AreRequestActivated && IdTeam != 0)
            {
                // In last-match mode the team side sends only the full-team request, so it counts
                // the missing stats unit itself.
                if (!_bUseLastMatch)
                {
                    SqlFilterStatAgrTeam filterTeam = new SqlFilterStatAgrTeam() { IdTeam = IdTeam, Season = SelectedSeason, TypeMatch = SelectedTypeMatch };
                    // With no selected season, the filter falls back to the current season from
                    // Identifier.
                    if (!SelectedSeason.HasValue)
                    {
                        filterTeam.Season = (uint)Identifier.Instance.Season;
                    }

                    ServerData.Instance.SelectStatAgrTeam(filterTeam, OnStatAgrTeamReceived);
                }
                else
                    CompletedAndCallback(1);
                // The full team is requested in both modes; its answer brings the second team-side
                // unit.
                ServerData.Instance.SelectFullTeam(IdTeam, OnFullTeamReceived);
            }
            else
            {
                // With no team id both team-side units are counted at once, so the total can still
                // reach 4; while requests are off nothing is counted.
                if ( AreRequestActivated )
                    CompletedAndCallback(2);
            }
        }

        public void OnStatAgrTeamReceived(SqlDictionaryStatAgrTeam statAgrTeamDic)
        {
            // An empty answer keeps the previous StatAgrTeam but still counts its unit, so
            // completion does not stall; otherwise only the first entry is used.
            if (statAgrTeamDic.Data.Count > 0)
            {
                StatAgrTeam = statAgrTeamDic.Data.Values.First();
            }

            CompletedAndCallback(1);
        }

        public void OnFullTeamReceived(FullTeam team)
        {
            FullTeam = team;
            CompletedAndCallback(1);
        }

        private void GetOpponentContent()
        {
            if (AreRequestActivated && m_IdTeamOpponent != 0)
            {
                //To get Team Abb
                ServerData.Instance.SelectFullTeam(m_IdTeamOpponent, OnOpponentFullTeamReceived);
                // Outside last-match mode the opponent's stats use the same season and match type
                // rule as the team side.
                if (!_bUseLastMatch)
                {
                    SqlFilterStatAgrTeam filterTeam = new SqlFilterStatAgrTeam() { IdTeam = m_IdTeamOpponent, Season = SelectedSeason, TypeMatch = SelectedTypeMatch };
                    if (!SelectedSeason.HasValue)
                    {
                        filterTeam.Season = (uint)Identifier.Instance.Season;
                    }
                    ServerData.Instance.SelectStatAgrTeam(filterTeam, OnOpponentTeamReceived);
                }
                else
                {
                    // If there is no last match, nothing is requested, so one unit is counted here
                    // in place of the summary's answer.
                    if (Identifier.Instance.LastStatMatch != null)
                    {
                        // A fresh GetMatchSumary with its own Completed handler is made for each
                        // request; its answer fills both sides' stats and counts one unit.
                        getMatchSumary = new GetMatchSumary();
                        getMatchSumary.Completed += new EventHandler<GetMatchSumaryCompletedEventArgs>(GetMatchSumaryCompleted);
                        getMatchSumary.DoWork(new SqlFilterStatAgrMatch() { IdStatMatch = Identifier.Instance.LastStatMatch.Id }, this, Identifier.Instance.IdWorld);
                    }
                    else
                        CompletedAndCallback(1);
                }
            }
            else
            {
                // With no opponent both opponent-side units are counted at once, so a team shown
                // alone still reaches 4.
                if ( AreRequestActivated )
                    CompletedAndCallback(2);
            }
        }

        public event CompletedCallback OnStatsCompleted;
        /// <summary>
        /// Adds value units to the shared count and fires at waitedStates. Example in last-match
        /// mode with an opponent: GetContent counts 1, then the full team, the opponent's full team
        /// and the summary answers bring it to 4, and the event is raised.
        /// </summary>
        public void CompletedAndCallback(Int32 value = 1)
        {
            _completedStates += value;

            if (_completedStates >= waitedStates)
            {
                // Reset before raising, so units of a load started later are counted from zero.
                _completedStates = 0;
                if (OnStatsCompleted != null)
                {
                    OnStatsCompleted();
                }
            }
        }

        public void OnOpponentTeamReceived(SqlDictionaryStatAgrTeam statAgrTeamDic)
        {
            if (statAgrTeamDic.Data.Count > 0)
            {
                OpponentStatAgrTeam = statAgrTeamDic.Data.Values.First();
            }

            CompletedAndCallback(1);
        }

        public void OnOpponentFullTeamReceived(FullTeam team)
        {
            FullTeamOpponent = team;
            CompletedAndCallback(1);
        }

        private void ManageOpponentStat()
        {
            // Needs both objects; the opponent's defensive and offensive lines are copied by
            // position into the team's lines of the same kind, so the team's lists need at least
            // as many entries as the opponent's.
            if (OpponentStatAgrTeam != null && StatAgrTeam != null)
            {
                Int32 i = 0;
                foreach (PropertieDescriptorWithRank val in OpponentStatAgrTeam.DefStatLimited)
                {
                    StatAgrTeam.DefStatLimited[i].OpponentRank = val.RankAsUint;
                    StatAgrTeam.DefStatLimited[i].OpponentValue = val.Value;
                    i++;
                }
                i = 0;
                foreach (PropertieDescriptorWithRank val in OpponentStatAgrTeam.OffStatLimited)
                {
                    StatAgrTeam.OffStatLimited[i].OpponentRank = val.RankAsUint;
                    StatAgrTeam.OffStatLimited[i].OpponentValue = val.Value;
                    i++;
                }
            }
        }

        private void GetMatchSumaryCompleted(object sender, GetMatchSumaryCompletedEventArgs e)
        {
            // An error shows a communication message and a null result a match-too-old message;
            // both leave the stats as they were, and the unit is still counted at the end.
            if (e.Error != null)
            {
                FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
            }
            else if (e.Result != null)
            {
                // The summary arrives as a byte array; the two new stat objects are filled only
                // from it and from the last match's score.
                _matchSumary = SerializedObject.GetFromByteArray<MatchSummary>(e.Result);
                var statAgrTeamLocal = new SqlStatAgrTeam();
                var statAgrTeamVisitor = new SqlStatAgrTeam();
                // One side's offensive yards are the other side's defensive yards, so each local
                // line fills the local offence and the visitor defence at the same index; the
                // visitor loop mirrors this. Index 1 is total yards, 2 passing and 3 rushing, all
                // with rank "0".
                foreach (StatLine statLine in _matchSumary.GeneralStats.LocalStats)
                {
                    if (statLine.Header == "TOTAL_NET_YARD")
                    {
                        statAgrTeamLocal.OffStatLimited[1] = new PropertieDescriptorWithRank("Yds", statLine.Value, "0");
                        statAgrTeamVisitor.DefStatLimited[1] = new PropertieDescriptorWithRank("Yds", statLine.Value, "0");
                    }
                    if (statLine.Header == "NET_YARD_PASSING")
                    {
                        statAgrTeamLocal.OffStatLimited[2] = new PropertieDescriptorWithRank("Pass yds", statLine.Value, "0");
                        statAgrTeamVisitor.DefStatLimited[2] = new PropertieDescriptorWithRank("Pass yds", statLine.Value, "0");
                    }
                    if (statLine.Header == "NET_YARD_RUSHING")
                    {
                        statAgrTeamLocal.OffStatLimited[3] = new PropertieDescriptorWithRank("Rush yds", statLine.Value, "0");
                        statAgrTeamVisitor.DefStatLimited[3] = new PropertieDescriptorWithRank("Rush yds", statLine.Value, "0");
                    }
                }

                foreach (StatLine statLine in _matchSumary.GeneralStats.VisitorStats)
                {
                    if (statLine.Header == "TOTAL_NET_YARD")
                    {
                        statAgrTeamVisitor.OffStatLimited[1] = new PropertieDescriptorWithRank("Yds", statLine.Value, "0");
                        statAgrTeamLocal.DefStatLimited[1] = new PropertieDescriptorWithRank("Yds", statLine.Value, "0");
                    }
                    if (statLine.Header == "NET_YARD_PASSING")
                    {
                        statAgrTeamVisitor.OffStatLimited[2] = new PropertieDescriptorWithRank("Pass yds", statLine.Value, "0");
                        statAgrTeamLocal.DefStatLimited[2] = new PropertieDescriptorWithRank("Pass yds", statLine.Value, "0");
                    }
                    if (statLine.Header == "NET_YARD_RUSHING")
                    {
                        statAgrTeamVisitor.OffStatLimited[3] = new PropertieDescriptorWithRank("Rush yds", statLine.Value, "0");
                        statAgrTeamLocal.DefStatLimited[3] = new PropertieDescriptorWithRank("Rush yds", statLine.Value, "0");
                    }
                }

                // Index 0 holds points: the local score is the local offence and the visitor
                // defence, and the visitor score the reverse.
                statAgrTeamLocal.OffStatLimited[0] = new PropertieDescriptorWithRank("Pts", Identifier.Instance.LastStatMatch.ScoreLocal + "", "0");
                statAgrTeamVisitor.DefStatLimited[0] = new PropertieDescriptorWithRank("Pts", Identifier.Instance.LastStatMatch.ScoreLocal + "", "0");
                statAgrTeamVisitor.OffStatLimited[0] = new PropertieDescriptorWithRank("Pts", Identifier.Instance.LastStatMatch.ScoreVisitor + "", "0");
                statAgrTeamLocal.DefStatLimited[0] = new PropertieDescriptorWithRank("Pts", Identifier.Instance.LastStatMatch.ScoreVisitor + "", "0");

                // For each of the four lines, each side gets the other's value and rank as
                // opponent data. MaxRank is set to the sum of both ranks, and each rank to MaxRank
                // minus its previous value; ranks 3 and 5 give MaxRank 8 and ranks 5 and 3.
                // Opponent ranks are read before any rank is rewritten.
                for (Int32 i = 0; i < 4; i++)
                {
                    statAgrTeamLocal.OffStatLimited[i].OpponentRank = statAgrTeamVisitor.OffStatLimited[i].RankAsUint;
                    statAgrTeamLocal.DefStatLimited[i].OpponentRank = statAgrTeamVisitor.DefStatLimited[i].RankAsUint;

                    statAgrTeamLocal.OffStatLimited[i].OpponentValue = statAgrTeamVisitor.OffStatLimited[i].Value;
                    statAgrTeamLocal.DefStatLimited[i].OpponentValue = statAgrTeamVisitor.DefStatLimited[i].Value;

                    statAgrTeamVisitor.OffStatLimited[i].OpponentRank = statAgrTeamLocal.OffStatLimited[i].RankAsUint;
                    statAgrTeamVisitor.DefStatLimited[i].OpponentRank = statAgrTeamLocal.DefStatLimited[i].RankAsUint;

                    statAgrTeamVisitor.OffStatLimited[i].OpponentValue = statAgrTeamLocal.OffStatLimited[i].Value;
                    statAgrTeamVisitor.DefStatLimited[i].OpponentValue = statAgrTeamLocal.DefStatLimited[i].Value;

                    statAgrTeamLocal.OffStatLimited[i].MaxRank = statAgrTeamLocal.OffStatLimited[i].RankAsUint + statAgrTeamLocal.OffStatLimited[i].OpponentRank;
                    statAgrTeamLocal.DefStatLimited[i].MaxRank = statAgrTeamLocal.DefStatLimited[i].RankAsUint + statAgrTeamLocal.DefStatLimited[i].OpponentRank;
                    statAgrTeamVisitor.OffStatLimited[i].MaxRank = statAgrTeamVisitor.OffStatLimited[i].RankAsUint + statAgrTeamVisitor.OffStatLimited[i].OpponentRank;
                    statAgrTeamVisitor.DefStatLimited[i].MaxRank = statAgrTeamVisitor.DefStatLimited[i].RankAsUint + statAgrTeamVisitor.DefStatLimited[i].OpponentRank;
                    
                    statAgrTeamLocal.OffStatLimited[i].RankAsUint = statAgrTeamLocal.OffStatLimited[i].MaxRank - statAgrTeamLocal.OffStatLimited[i].RankAsUint;
                    statAgrTeamLocal.DefStatLimited[i].RankAsUint = statAgrTeamLocal.DefStatLimited[i].MaxRank - statAgrTeamLocal.DefStatLimited[i].RankAsUint;
                    statAgrTeamVisitor.OffStatLimited[i].RankAsUint = statAgrTeamVisitor.OffStatLimited[i].MaxRank - statAgrTeamVisitor.OffStatLimited[i].RankAsUint;
                    statAgrTeamVisitor.DefStatLimited[i].RankAsUint = statAgrTeamVisitor.DefStatLimited[i].MaxRank - statAgrTeamVisitor.DefStatLimited[i].RankAsUint;                    
                }

                // The side whose local team id matches the user's team in Identifier, not this
                // view's IdTeam, becomes StatAgrTeam; each assignment runs ManageOpponentStat,
                // which copies the opponent values again.
                if (Identifier.Instance.LastStatMatch.IdTeamLocal == Identifier.Instance.IdTeam)
                {
                    StatAgrTeam = statAgrTeamLocal;
                    OpponentStatAgrTeam = statAgrTeamVisitor;
                }
                else
                {
                    StatAgrTeam = statAgrTeamVisitor;
                    OpponentStatAgrTeam = statAgrTeamLocal;
                }                
            }
            else
                FootUsPage.CurrentPage.ShowMessageBox("MATCH_TOO_OLD", true);

            // Counted on every path, including errors, so the opponent side still supplies its
            // second unit.
            CompletedAndCallback(1);
        }
    }
}
