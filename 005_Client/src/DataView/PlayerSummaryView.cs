/*
 * Loads one player for the summary panel and runs the actions taken on him. Setting PlayerID
 * starts an asynchronous player query, and its reply goes to Player. Player's setter re-announces
 * the derived properties and starts the skill-name lookup. Every other public method starts its
 * own server request, whose Completed handler writes a bindable property or raises one of the
 * events. All of them read the team, manager, world and season from Identifier.Instance. The
 * actions that write data set IsBackPageToBeReloaded, so the calling page can tell that it must
 * reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using LocalizationLib;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.Tool.Stat;
using Server.Tool;

namespace Client.DataView
{
    /// <summary>
    /// View model of PlayerSummary: the player shown, how the manager's team can deal with him
    /// (his own player, a free agent or another team's player), and the contract, transfer,
    /// affinity, short list, scouting and statistics calls the summary makes.
    /// </summary>
    public class PlayerSummaryView : DataView
    {
        public enum Contact { TeamPlayer, FreeAgent, Transfer }

        /// <summary>
        /// _playerID is set at once by PlayerID, but _player only arrives when the query replies.
        /// The contract, transfer, action and stat requests all send _playerID, so they can run
        /// before Player is filled.
        /// </summary>
        private ulong _playerID;
        private SqlPlayerJoin _player;
        private SqlManager _manager;
        private SqlContract _contract;
        private SqlContract _contractDemand;
        private SqlTransfert _transfert;
        private List<StatEntry> _statLog;
        private List<StatRanking> _careerStats;
        private string _skill1;
        private string _skill2;

        /// <summary>
        /// Raised after any affinity gift, whatever the reply.
        /// </summary>
        public event EventHandler LocalizationDemand;
        public event EventHandler PlayerFired;
        public event EventHandler TransfertSaved;
        public event EventHandler CloseContactDemand;

        public PlayerSummaryPicto Picto { get; set; }
        /// <summary>
        /// Set to true by the actions that write to the server. No method here sets it back to
        /// false.
        /// </summary>
        public bool IsBackPageToBeReloaded { get; set; }
        /// <summary>The affinity points the manager gives at once (TransfertXAffinityPointsToPlayer).</summary>
        public byte AffinityPoints { get; set; }

        public ulong PlayerID
        {
            get { return _playerID; }
            set
            {
                _playerID = value;
                RaisePropertyChanged("PlayerID");
                SelectPlayerJoin select = new SelectPlayerJoin();
                select.Completed += (sender, e) =>
                {
                    // A reply is kept only while PlayerID still holds the id it asked for. If
                    // PlayerID goes from 5 to 7, a late reply for 5 is dropped and player 7 stays.
                    if (e.Error == null && value == _playerID && e.Result != null && e.Result.Data.ContainsKey(value))
                        Player = e.Result.Data[value];
                };
                // The world id goes both in the filter and as the call's own argument.
                select.DoWork(new SqlFilterPlayerJoin { Id = value, IdWorld = Identifier.Instance.IdWorld }, this, Identifier.Instance.IdWorld);
            }
        }

        public SqlPlayerJoin Player
        {
            get { return _player; }
            set
            {
                _player = value;
                RaisePropertyChanged("Player");
                // These properties are computed from _player, so each is re-announced here.
                // StatLog, CareerStats, the contract properties and Transfert are not touched and
                // keep their values until they are loaded again.
                RaisePropertyChanged("CurrentContact");
                RaisePropertyChanged("Mental");
                RaisePropertyChanged("Physic");
                RaisePropertyChanged("Technical");
                RaisePropertyChanged("TeamName");
                RaisePropertyChanged("HighSchool");
                RaisePropertyChanged("PreviousTeam");
                RaisePropertyChanged("ContractTerms");
                // The skill lines are cleared first so that a previous player's skills do not show
                // during the lookup. A null player leaves them null.
                Skill1 = Skill2 = null;
                if (value != null)
                    GetSkills(value);
            }
        }

        /// <summary>
        /// The player's teams as the news name them (city, then name), from SelectPlayerJoin's
        /// SqlPlayerMore; a team he has not got gives an empty line.
        /// </summary>
        public string TeamName
        {
            get { return Team(more => more.TeamCity + " " + more.TeamName); }
        }

        public string HighSchool
        {
            get { return Team(more => more.TeamHighSchoolCity + " " + more.TeamHighSchoolName); }
        }

        public string PreviousTeam
        {
            get { return Team(more => more.TeamPreviousCity + " " + more.TeamPreviousName); }
        }

        /// <summary>
        /// The salary as the roster shows it (RosterView.UpdateRow), then the contract's last
        /// season; a free agent has no contract joined and an empty line.
        /// </summary>
        public string ContractTerms
        {
            get
            {
                SqlContract contract = _player == null ? null : _player.GetJoin<SqlContract>();
                // The custom format groups digits by three with spaces, so 1250000 shows as "1 250
                // 000 $ - " followed by EndSeason. A salary of 0 leaves only the literal spaces.
                return contract == null ? null : string.Format("{0:### ### ###} $ - {1}", contract.AnnualSalary, contract.EndSeason);
            }
        }

        public string Skill1
        {
            get { return _skill1; }
            private set { _skill1 = value; RaisePropertyChanged("Skill1"); }
        }

        public string Skill2
        {
            get { return _skill2; }
            private set { _skill2 = value; RaisePropertyChanged("Skill2"); }
        }

        /// <summary>
        /// Shown only for his own team's player or a scouted one, as the other pages show them
        /// (RosterView's MentalKnown).
        /// </summary>
        public List<StatEntry> Mental
        {
            get
            {
                // When the player is not known, each rating still gets its name and description,
                // and only its Value is null.
                bool known = _player != null && (_player.IdTeam == Identifier.Instance.IdTeam || ScoutListCommon.Instance.IsScouted(_player.Id));
                return Ratings(known, PlayerCaracGrid.MentalRatings);
            }
        }

        public List<StatEntry> Physic
        {
            // These strings are SqlPlayer property names, read by reflection in Ratings. The same
            // strings form the localization keys, so renaming a property means changing both the
            // string and its keys.
            get { return Ratings(true, "Strenght", "Speed", "Acceleration", "Agility", "Jumping", "Stamina", "Resistance"); }
        }

        public List<StatEntry> Technical
        {
            get { return Ratings(true, "Arm", "Hand", "Foot", "Kick"); }
        }

        public SqlManager Manager
        {
            get { return _manager; }
            private set { _manager = value; RaisePropertyChanged("Manager"); }
        }

        public SqlContract CurrentContract
        {
            get { return _contract; }
            private set { _contract = value; RaisePropertyChanged("CurrentContract"); }
        }

        public SqlContract ContractDemand
        {
            get { return _contractDemand; }
            private set { _contractDemand = value; RaisePropertyChanged("ContractDemand"); }
        }

        public SqlTransfert Transfert
        {
            get { return _transfert; }
            set { _transfert = value; RaisePropertyChanged("Transfert"); }
        }

        public List<StatEntry> StatLog
        {
            get { return _statLog; }
            private set { _statLog = value; RaisePropertyChanged("StatLog"); }
        }

        /// <summary>
        /// The statistics GetCareerStats loads, one StatRanking per stat group in the groups'
        /// order, as Comparaison shows a player's statistics; the _CareerStat panel lists them.
        /// </summary>
        public List<StatRanking> CareerStats
        {
            get { return _careerStats; }
            private set { _careerStats = value; RaisePropertyChanged("CareerStats"); }
        }

        public Contact CurrentContact
        {
            get
            {
                // A null team id and a zero team id both count as a free agent. The null check
                // comes first, so the comparison with the manager's team only ever sees a real
                // team id.
                if (_player == null || _player.IdTeam == null || _player.IdTeam == 0)
                    return Contact.FreeAgent;
                return _player.IdTeam == Identifier.Instance.IdTeam ? Contact.TeamPlayer : Contact.Transfer;
            }
        }

        public void GetManager()
        {
            SelectManager select = new SelectManager();
            select.Completed += (sender, e) =>
            {
                // The query is by team, but only the row keyed by the manager's own id is taken.
                // Without that row, Manager keeps its earlier value.
                if (e.Error == null && e.Result != null && e.Result.Data.ContainsKey(Identifier.Instance.IdManager))
                    Manager = e.Result.Data[Identifier.Instance.IdManager];
            };
            select.DoWork(new SqlFilterManager { IdTeam = Identifier.Instance.IdTeam }, this, Identifier.Instance.IdWorld);
        }

        public void GetAllContract()
        {
            SelectContract select = new SelectContract();
            select.Completed += (sender, e) =>
            {
                if (e.Error == null && e.Result != null)
                    CurrentContract = e.Result.Data.Values.FirstOrDefault(c => c.IsOffer != true);
            };
            select.DoWork(new SqlFilterContract { IdPlayer = _playerID, IdWorld = Identifier.Instance.IdWorld }, this);
        }

        /// <summary>What the player asks of the manager's team, for a free agent or a new contract.</summary>
        public void GetFreeAgentContract()
        {
            GetContractDemand demand = new GetContractDemand();
            demand.Completed += (sender, e) =>
            {
                // On error, ContractDemand is left as it was.
                if (e.Error == null)
                    ContractDemand = e.Result;
            };
            demand.DoWork(_playerID, Identifier.Instance.IdTeam, this, Identifier.Instance.IdWorld);
        }

        public void GetNewContract()
        {
            // The same demand call as for a free agent, asked for the manager's team.
            GetFreeAgentContract();
        }

        public void GetTransfertContract()
        {
            // Both requests run at once, so CurrentContract and Transfert fill in whichever order
            // their replies arrive.
            GetAllContract();
            GetTransfert();
        }

        public void NewContractValidation()
        {
            // Saves the demand exactly as GetContractDemand returned it. GetFreeAgentContract or
            // GetNewContract must have completed first; until then, SaveDemand sends nothing.
            SaveDemand();
        }

        public void MakeFreeAgentOffer()
        {
            SaveDemand();
        }

        private void SaveDemand()
        {
            if (_contractDemand == null)
                return;
            SaveContract save = new SaveContract();
            save.Completed += (sender, e) =>
            {
                // CheckDBResult decides success. On success, the back page is marked for reload
                // and the contact editor is asked to close.
                if (DBError.CheckDBResult(e.Result))
                {
                    IsBackPageToBeReloaded = true;
                    RaiseCloseContact();
                }
            };
            save.DoWork(_contractDemand, this);
        }

        public void FirePlayer()
        {
            DataBaseLite.FirePlayer fire = new DataBaseLite.FirePlayer();
            fire.Completed += (sender, e) =>
            {
                if (DBError.CheckDBResult(e.Result))
                {
                    IsBackPageToBeReloaded = true;
                    if (PlayerFired != null)
                        PlayerFired(this, EventArgs.Empty);
                }
            };
            // The player is fired by the stored id. PlayerFired is raised only when CheckDBResult
            // accepts the reply.
            fire.DoWork(_playerID, this, Identifier.Instance.IdWorld);
        }

        /// <summary>The manager's team's transfer wish on this player, or a new one.</summary>
        public void GetTransfert()
        {
            SelectTransfert select = new SelectTransfert();
            select.Completed += (sender, e) =>
            {
                // An error, a missing result or an empty result all fall back to a fresh wish for
                // this player and team. That wish has IsOffer false and Id 0, so ValidateTransfert
                // inserts it.
                SqlTransfert found = e.Error == null && e.Result != null ? e.Result.Data.Values.FirstOrDefault() : null;
                Transfert = found ?? new SqlTransfert { IdPlayer = _playerID, IdTeam = Identifier.Instance.IdTeam, IdWorld = Identifier.Instance.IdWorld, IsOffer = false };
            };
            select.DoWork(new SqlFilterTransfert { IdPlayer = _playerID, IdTeam = Identifier.Instance.IdTeam, IdWorld = Identifier.Instance.IdWorld }, this);
        }

        /// <summary>A wish may not give the same draft turn twice.</summary>
        public bool IsTransferWishesValid()
        {
            // Only the AJOIN option is checked. With DraftTurnMain 2, a DraftTurnOptionValue of 2
            // is invalid and a value of 3 passes. A null wish counts as valid.
            return _transfert == null || _transfert.DraftTurnOption != TransfertOption.AJOIN
                || _transfert.DraftTurnMain != _transfert.DraftTurnOptionValue;
        }

        public void ValidateTransfert()
        {
            if (_transfert == null)
                return;
            // An insert writes the new row's Id back into _transfert, so a second validation updates it.
            if (_transfert.Id == 0)
            {
                InsertTransfert insert = new InsertTransfert();
                insert.Completed += (sender, e) => TransfertCompleted(e.Result);
                insert.DoWork(_transfert, this);
            }
            else
            {
                UpdateTransfert update = new UpdateTransfert();
                update.Completed += (sender, e) => TransfertCompleted(e.Result);
                update.DoWork(_transfert, this);
            }
        }

        /// <summary>A saved wish closes the editor; a refused one shows why and leaves it open.</summary>
        private void TransfertCompleted(StatusInfo result)
        {
            if (DBError.CheckDBResult(result))
            {
                IsBackPageToBeReloaded = true;
                if (TransfertSaved != null)
                    TransfertSaved(this, EventArgs.Empty);
            }
        }

        public void DeleteTransfert()
        {
            if (_transfert == null)
                return;
            // Transfert is cleared and the reload flag set at once, without waiting for the
            // removal's reply.
            new RemoveTransfertWish().DoWork(_transfert, this);
            Transfert = null;
            IsBackPageToBeReloaded = true;
        }

        public void Transfert2AffinityPointsToPlayer()
        {
            // A fixed two points. The X variant sends whatever AffinityPoints holds.
            GiveAffinity(2);
        }

        public void TransfertXAffinityPointsToPlayer()
        {
            GiveAffinity(AffinityPoints);
        }

        /// <summary>One affinity point bought in the shop.</summary>
        public void BuyAffinityWithMicro()
        {
            // The purchase goes through the shop with the current page. Nothing here sets the
            // reload flag.
            ShopView.Instance.Buy(Identifier.Instance.IdManager, TypePurchase.eAffinity, FootUsPage.CurrentPage, null);
        }

        /// <summary>One affinity point paid with the manager's popularity.</summary>
        public void BuyAffinityWithPopularity()
        {
            ManagerGive1AffinityPointToPlayer give = new ManagerGive1AffinityPointToPlayer();
            // The handler runs on any reply, error or not. It sets the reload flag and raises
            // LocalizationDemand.
            give.Completed += (sender, e) => { IsBackPageToBeReloaded = true; RaiseLocalization(); };
            // The manager id is narrowed to uint for this call, as it is in GiveAffinity.
            give.DoWork((uint)Identifier.Instance.IdManager, _playerID, this, Identifier.Instance.IdWorld);
        }

        private void GiveAffinity(byte points)
        {
            ManagerGiveXAffinityPointToPlayer give = new ManagerGiveXAffinityPointToPlayer();
            give.Completed += (sender, e) => { IsBackPageToBeReloaded = true; RaiseLocalization(); };
            give.DoWork((uint)Identifier.Instance.IdManager, _playerID, points, this, Identifier.Instance.IdWorld);
        }

        public void OnAddToShortList()
        {
            // Adds one short-list row for the manager's team. The reload flag is set without
            // waiting for the reply.
            new AddListToShortList().DoWork(new List<SqlTeamShortList> { new SqlTeamShortList { IdTeam = Identifier.Instance.IdTeam, IdPlayer = _playerID } }, this, Identifier.Instance.IdWorld);
            IsBackPageToBeReloaded = true;
        }

        public void OnAddToScout()
        {
            // When AddToScout returns false, the no-scout message is shown on the current page.
            if (!ScoutListCommon.Instance.AddToScout(_playerID))
                FootUsPage.CurrentPage.ShowMessageBox("NO_SCOUT_AVAILABLE", true);
        }

        /// <summary>The player's matches of the current season, one line each.</summary>
        public void GetStatLog()
        {
            SelectPlayerStatLog select = new SelectPlayerStatLog();
            select.Completed += (sender, e) =>
            {
                if (e.Error == null)
                    StatLog = e.Result;
            };
            // The season comes from Identifier.Instance.Season, not from a parameter.
            select.DoWork(new SqlFilterStatAgrPlayerMatch { IdPlayer = _playerID, Season = Identifier.Instance.Season }, this, Identifier.Instance.IdWorld);
        }

        /// <summary>The player's statistics of every season.</summary>
        public void GetCareerStats()
        {
            // A null season in the filter asks for every season at once.
            GetStats(null);
        }

        private void GetStats(uint? season)
        {
            GetPlayerStat get = new GetPlayerStat();
            get.Completed += (sender, e) =>
            {
                if (e.Error == null)
                    CareerStats = e.Result.GroupBy(stat => stat.Header.StatGroup).OrderBy(group => group.Key)
                        .Select(group => new StatRanking { Header = group.First().Header, Stats = new ObservableCollection<RankLine>(group.Select(stat => stat.Stats)) }).ToList();
            };
            get.DoWork(new SqlFilterStatAgrPlayer { IdPlayer = _playerID, Season = season }, this, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// The player's skill names (Skill table keys), in the current language; a lookup that
        /// returns after another player was shown leaves his lines alone.
        /// </summary>
        private void GetSkills(SqlPlayerJoin player)
        {
            SelectPlayerSkillsName select = new SelectPlayerSkillsName();
            select.Completed += (sender, e) =>
            {
                if (e.Error == null && player == _player)
                {
                    Skill1 = SkillName(e.Result1);
                    Skill2 = SkillName(e.Result2);
                }
            };
            // A player without a skill sends 0 for that slot.
            select.DoWork(player.IdSkillOne ?? 0, player.IdSkillTwo ?? 0, Identifier.Instance.IdWorld);
        }

        /// <summary>No skill (an empty name) stays empty.</summary>
        private static string SkillName(string name)
        {
            // A non-empty name is a localization key, turned into the current language's text.
            return name == string.Empty ? name : Localization.FormatString(name);
        }

        private string Team(Func<SqlPlayerMore, string> text)
        {
            SqlPlayerMore more = _player == null ? null : _player.GetJoin<SqlPlayerMore>();
            // Returns null when there is no player or no SqlPlayerMore join. Otherwise the text is
            // trimmed, so a city and a name that are both empty give "" and not a single space.
            return more == null ? null : text(more).Trim();
        }

        /// <summary>
        /// The player's ratings of one list, named and described in the current language
        /// (RATING_ and RATING_..._DESC in Localized.xml); an unknown value stays blank.
        /// </summary>
        private List<StatEntry> Ratings(bool known, params string[] ratings)
        {
            if (_player == null)
                return null;
            // Each rating is looked up on SqlPlayer by reflection and formatted with at most one
            // decimal: 7.0 shows as "7" and 6.46 as "6.5".
            return ratings.Select(rating => new StatEntry
            {
                Name = Localization.FormatString("RATING_" + rating.ToUpperInvariant()),
                Value = known ? string.Format("{0:0.#}", typeof(SqlPlayer).GetProperty(rating).GetValue(_player, null)) : null,
                Description = Localization.FormatString("RATING_" + rating.ToUpperInvariant() + "_DESC")
            }).ToList();
        }

        private void RaiseCloseContact()
        {
            // Raised only when a handler is attached, as are the other events.
            if (CloseContactDemand != null)
                CloseContactDemand(this, EventArgs.Empty);
        }

        private void RaiseLocalization()
        {
            if (LocalizationDemand != null)
                LocalizationDemand(this, EventArgs.Empty);
        }
    }
}
