/*
 * Runs one team's side of each simulated play as a passive state machine, and loads and saves that
 * team's per-match data. Init reads the team's game plans, titular players and stored game
 * knowledge from SQL once per match, and Release writes player results and updated knowledge back.
 * For each play the team goes from Initial to Placement, where it picks the roster for the current
 * Game, loads knowledge and sets up the players. It then goes to Announcement, where it queues
 * playbook actions, rolls a timeout or fouls and injuries, and settles duplicate announcements,
 * and then to Game, where it assigns blockers to opponents. Leaving Game, or a ReInit from
 * Placement or Announcement, releases the per-play state in the order game, players, knowledge,
 * roster. TeamData holds the event queue, the message lists and the announcement and block maps
 * shared with the players, and Execute drains them on each tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using system = System.Windows.Media.Media3D;
using Sanford.StateMachineToolkit;
using SimulationServer.Structs;
using SimulationServer.Simulation.Events;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Join;
using Server.Sql.Filter;
using SimulationServer.PlaybookDefinition;
using SimulationServer.ServerConfig;
using SimulationServer.Enums;

namespace SimulationServer.Simulation
{
    /// <summary>
    /// Per-match state lives in plain fields filled by Init, and per-play state is filled on
    /// entering Placement and emptied on leaving Game or on ReInit.
    /// </summary>
    public class Team : PassiveStateMachine
    {
        /// <summary>
        /// Placement is only accepted from Initial, Announcement only from Placement, and Game only
        /// from Announcement. The last three events are internal transitions that run an action
        /// without changing state.
        /// </summary>
        public enum EventID : int
        {
            ReInit = 0,
            Placement,
            Announcement,
            Game,
            PlayerAnnouncement,
            TargetBlock,
            TargetRelease,
        }

        /// <summary>
        /// These values become the State ids, so StateID.Game and EventID.Game need not share a
        /// number.
        /// </summary>
        public enum StateID : int
        {
            Initial = 0,
            Placement,
            Game,
            Announcement
        }

        Match _match;

        TeamData _teamData;

        /// <summary>
        /// Holds all titular players loaded by Init, keyed by player id, for the whole match. Bench
        /// and field players both stay here.
        /// </summary>
        Dictionary<ulong, Player> _players;

        //ne pas mettre  private
        //car tableau de joueur sur le  terrain en  service
        public List<Player> _playersOnField;

        /// <summary>
        /// Maps each player on the field to the GamePlayer chosen from CurrentGame. Placement
        /// positions, point counts and playbook actions are read through it.
        /// </summary>
        Dictionary<Player, GamePlayer>      _playerAndGame;

        uint                                _id;       
        private Server.Sql.TypeLeague        _typeLeague;

        State                               _initial;
        State                               _placement;
        State                               _announcement;
        State                               _game;
        /// <summary>
        /// Set to the first titular player whose type equals a randomly drawn type, or left at 0
        /// when no player matches.
        /// </summary>
        ulong                               _idOffToLog;
        ulong                               _idDefToLog;

        SqlDictionaryPlayerJoin             _sqlPlayers;
        SqlDictionaryInjuryClass            _sqlInjuries;
        SqlDictionaryInfoTeamMatchModifier  _sqlInfoTeamMatchModifiers;
        /// <summary>
        /// Knowledge records updated during earlier plays of this match, written back by Release.
        /// Each (game, player) pair appears at most once, because InitPlayerGameKnowledge removes a
        /// record before ReleasePlayerGameKnowledge adds it again.
        /// </summary>
        List<SqlPlayerGameKnowledge>        _playerGameKnowledges;
        /// <summary>
        /// Per-play map from player id to that player's knowledge record for CurrentGame. It is
        /// filled on entering Placement and cleared on release.
        /// </summary>
        Dictionary<ulong, SqlPlayerGameKnowledge> _playerCurrentGameKnowledges;
        /// <summary>
        /// Stored knowledge rows for the whole team, loaded once in Init and only read afterwards.
        /// </summary>
        SqlDictionaryPlayerGameKnowledge    _gameKnowledgeDic;
        SqlDictionaryGamePlanOffensive    _sqlPlanOffense = null;
        SqlDictionaryGamePlanDefensive    _sqlPlanDefense = null;
        SqlDictionaryGamePlanSpecial      _sqlPlanSpecial = null;
        SqlDictionaryGamePlanCriteria     _sqlCriteriaOffense = null;
        SqlDictionaryGamePlanCriteria     _sqlCriteriaDefense = null;
        SqlDictionaryGamePlanCriteria     _sqlCriteriaSpecial = null;
        /// <summary>
        /// Game ids from the team's attack and defense playbooks. It is passed to the game books
        /// whenever a play is picked.
        /// </summary>
        List<ulong>                         _listGame = null;

        /// <summary>
        /// Light plan sliders for attack and defence. Init fills them with neutral 50 values when
        /// the team has no row.
        /// </summary>
        SqlGamePlanLight                    _sqlPlanLightAtt = null;
        SqlGamePlanLight                    _sqlPlanLightDef = null;

        /// <summary>
        /// Decides which player fills each formation item and keeps the starter lists used by
        /// IsStarter.
        /// </summary>
        TeamSelect _teamSelect;

        /// <summary>
        /// The team's slot in the match. Comparing it with _match.GetAttackIndex() tells whether
        /// this team is attacking on the current play.
        /// </summary>
        public int Index
        {
            get;
            private set;
        }

        public uint ID
        {
            get { return _id; }
        }

        public SimulationServer.Simulation.Field.EndZone EndZone
        {
            get;
            set;
        }

        public system.Vector3D Direction
        {
            get;
            set;
        }

        public Game CurrentGame
        {
            get;
            private set;
        }

        public List<PlayerBodyFSMData> PlayerBodyDatas
        {
            get;
            private set;
        }

        public List<PlayerLogicFSMData> PlayerLogicDatas
        {
            get;
            private set;
        }

        public Dictionary<PlayerJob, Player> PlayerAndJob
        {
            get;
            private set;
        }

        /// <summary>
        /// Counts players on the field whose job type lies between WR and TE in Player_Type order.
        /// InitGame sets it and ReleaseGame sets it back to 0.
        /// </summary>
        public int NbReceivers
        {
            get;
            private set;
        }


        SqlTeam _sqlTeam = null;

        public string TeamName
        {
            get;
            private set;
        }

        /// <summary>
        /// Passed to the foul chance formula for every player. Init resets it to 0.
        /// </summary>
        public int LostYardOnFoul
        {
            get;
            set;
        }

        

        public int CurrentDrive
        {
            get;
            private set;
        }

		/// <summary>
		/// When true, the random timeout roll is skipped, so only askTimeout can call a timeout.
		/// </summary>
		public bool isUserTeam = false;
		/// <summary>
		/// Forces a timeout at the next ProcessTimeOutFoulsAndInjuries in a normal formation,
		/// whatever NbTimeOut holds. It is cleared once used.
		/// </summary>
		public bool askTimeout = false;

        /// <summary>
        /// Set to 3 by Init and by ProcessHalfTime, and decreased by one on each timeout taken.
        /// </summary>
        public int NbTimeOut
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        public Team(Match match, SqlTeam sqlTeam, TeamData data, int index)
        {
            // Only builds empty containers and the state graph here. All database loading waits
            // for Init, so a Team must not take a Placement event before Init has run.
            _match  = match;

            _id = (uint)sqlTeam.Id;
            _typeLeague = sqlTeam.League.Value;
            _sqlTeam = sqlTeam;
            
            Index   = index;

            TeamName = sqlTeam.Name;
            CurrentDrive = 0;

            // create dictionary and list
            _players        = new Dictionary<ulong, Player>();
            _playersOnField = new List<Player>();

            PlayerBodyDatas = new List<PlayerBodyFSMData>();
            PlayerLogicDatas = new List<PlayerLogicFSMData>();
            PlayerAndJob = new Dictionary<PlayerJob, Player>();

            _playerAndGame   = new Dictionary<Player, GamePlayer>();

            // save fsm data
            _teamData = data;

            #region FSM

            // Team - state declaration
            _initial   = new State((int)StateID.Initial);
            // Initial has no handlers. The other states run their Update handler on each tick
            // while the team is in them.
            _placement = new State((int)StateID.Placement, EnterPlacement, ExitPlacement, UpdatePlacement);
            _announcement = new State((int)StateID.Announcement, EnterAnnouncement, null, UpdateAnnouncement);
            _game      = new State((int)StateID.Game,      EnterGame,      ExitGame,      UpdateGame);

            // Team - transition
            DefineTransition((int)EventID.ReInit, _placement, _initial, OnReInit);
            DefineTransition((int)EventID.ReInit, _announcement, _initial, OnReInit);
            // ReInit from Game needs no action of its own, because ExitGame runs the same four
            // release calls as OnReInit.
            DefineTransition((int)EventID.ReInit, _game, _initial, null);
            DefineTransition((int)EventID.Placement, _initial, _placement, OnPlacement);
            DefineTransition((int)EventID.Announcement, _placement, _announcement, null);
            DefineTransition((int)EventID.Game, _announcement, _game, null);
            // A null target makes these transitions internal. The team stays in Announcement or
            // Game while the action only records data in TeamData.
            DefineTransition((int)EventID.PlayerAnnouncement, _announcement, null, OnPlayerAnnouncement);
            DefineTransition((int)EventID.PlayerAnnouncement, _game, null, OnPlayerAnnouncement);
            DefineTransition((int)EventID.TargetBlock, _game, null, OnPlayerBlockTarget);
            DefineTransition((int)EventID.TargetRelease, _game, null, OnPlayerReleaseTarget);
            // Starts the shared TeamData in the Initial state once all transitions exist.
            _teamData.Initialize(_initial, _teamData);

            #endregion

        }

        /// <summary>
        /// 
        /// </summary>
        public void Init( SqlHandler sqlHandler )
        {
            // Resets the per-match values before the queries below. Every field read during a play
            // is filled in this method.
            EndZone  = Field.EndZone.Undefined;
            CurrentGame   = null;
            LostYardOnFoul = 0;
			askTimeout = false;
			
            SqlFilterInfoTeamMatchModifier filterInfoTeamMatchModifier = new SqlFilterInfoTeamMatchModifier { IdTeam = _id };
            _sqlInfoTeamMatchModifiers = SqlQuery.Select<SqlTableInfoTeamMatchModifier, SqlDictionaryInfoTeamMatchModifier>(filterInfoTeamMatchModifier, sqlHandler);

            SqlFilterGamePlan filterGamePlan = new SqlFilterGamePlan { IdTeam = (ulong)_id };
            _sqlPlanOffense = SqlQuery.Select<SqlTableGamePlanOffensive, SqlDictionaryGamePlanOffensive>(filterGamePlan, sqlHandler);
            _sqlPlanDefense = SqlQuery.Select<SqlTableGamePlanDefensive, SqlDictionaryGamePlanDefensive>(filterGamePlan, sqlHandler);
            _sqlPlanSpecial = SqlQuery.Select<SqlTableGamePlanSpecial, SqlDictionaryGamePlanSpecial>(filterGamePlan, sqlHandler);

            SqlFilterGamePlanCriteria filterGamePlanCriteria = new SqlFilterGamePlanCriteria { IdTeam = (ulong)_id };
            // One filter object is reused for all three criteria queries. Each Select must finish
            // before TypeGamePlan is changed for the next one.
            filterGamePlanCriteria.TypeGamePlan = TypeGamePlan.OFFENSE;
            _sqlCriteriaOffense = SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filterGamePlanCriteria, sqlHandler);
            filterGamePlanCriteria.TypeGamePlan = TypeGamePlan.DEFENSE;
            _sqlCriteriaDefense = SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filterGamePlanCriteria, sqlHandler);
            filterGamePlanCriteria.TypeGamePlan = TypeGamePlan.SPECIAL;
            _sqlCriteriaSpecial = SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filterGamePlanCriteria, sqlHandler);
            _match.GameBook.CheckPurchaseGamePlan(   _sqlTeam, sqlHandler,
                                        _sqlCriteriaOffense,_sqlPlanOffense,
                                        _sqlCriteriaDefense,_sqlPlanDefense,
                                        _sqlCriteriaSpecial,_sqlPlanSpecial );
            //search plan light
            _sqlPlanLightAtt = SqlQuery.SelectUnique<SqlGamePlanLight, SqlTableGamePlanLight>(new SqlFilterGamePlanLight() { IdTeam = (ulong)_id, TypePlaybook = _sqlTeam.TypePlaybookAtt },sqlHandler);
            _sqlPlanLightDef = SqlQuery.SelectUnique<SqlGamePlanLight, SqlTableGamePlanLight>(new SqlFilterGamePlanLight() { IdTeam = (ulong)_id, TypePlaybook = _sqlTeam.TypePlaybookDef }, sqlHandler);

            // A team without a light plan row gets 50 on every slider, so GetGameId always has a
            // non-null plan for NORMAL plays.
            if (_sqlPlanLightAtt == null)
            {
                _sqlPlanLightAtt = new SqlGamePlanLight { PassRun = 50, TackleLine = 50, DirectFeint = 50, HbFb = 50, ShortLong = 50 };
            }
            if (_sqlPlanLightDef == null)
            {
                _sqlPlanLightDef = new SqlGamePlanLight { BlitzNoYes = 50, ZoneMan = 50 };
            }

            // Unlike the light plan lookup above, the .Value calls here need both playbook types
            // set on the team row, or they throw InvalidOperationException.
            _listGame = Tool.Team.TeamOperation.Instance.GetTeamPlaybook(_id, _sqlTeam.TypePlaybookAtt.Value, _sqlTeam.TypePlaybookDef.Value, sqlHandler);

            // init tampon info
            _idOffToLog = 0;
            _idDefToLog = 0;

            // create player
            SqlFilterPlayerJoin filterPlayerJoin = new SqlFilterPlayerJoin
            {
                IdTeam = (ulong)_id,
                Titular = 1
            };

            // Only players flagged Titular = 1 are loaded. The joins bring in extra player data,
            // group, injury and suspension with them.
            SqlTablePlayerJoin tablePlayerJoin = new SqlTablePlayerJoin();
            tablePlayerJoin.AddJoin<SqlJoinPlayerMore>( new SqlJoinPlayerMore() );
            tablePlayerJoin.AddJoin<SqlJoinPlayerGroup>( new SqlJoinPlayerGroup() );
            tablePlayerJoin.AddJoin<SqlJoinPlayerInjury>( new SqlJoinPlayerInjury() );
            tablePlayerJoin.AddJoin<SqlJoinPlayerSuspension>( new SqlJoinPlayerSuspension() );

            SqlFilterInfoPlayerMatchModifier filterInfoPlayerMatchModifier = new SqlFilterInfoPlayerMatchModifier { IdTeam = _id };
            SqlDictionaryInfoPlayerMatchModifier infoPlayerMatchModifierDictionary = SqlQuery.Select<SqlTableInfoPlayerMatchModifier, SqlDictionaryInfoPlayerMatchModifier>(filterInfoPlayerMatchModifier, sqlHandler);

            // Draws two random player types from adjacent integer ranges. They are used only to
            // pick the two logged player ids in the loop below.
            Server.Sql.Player_Type idOffToLogType = (Server.Sql.Player_Type)(this._match.Rand.RandClamped( 1, 9) );
            Server.Sql.Player_Type idDefToLogType = (Server.Sql.Player_Type)(this._match.Rand.RandClamped( 9, 17) );
            
            _sqlPlayers = SqlQuery.Select<SqlDictionaryPlayerJoin>( tablePlayerJoin, filterPlayerJoin, sqlHandler );
            _sqlInjuries = SqlQuery.Select<SqlTableInjuryClass, SqlDictionaryInjuryClass>( sqlHandler );

            // game knowledge
            _playerGameKnowledges = new List<SqlPlayerGameKnowledge>();
            _playerCurrentGameKnowledges = new Dictionary<ulong, SqlPlayerGameKnowledge>();
            SqlFilterPlayerGameKnowledge filterPlayerGameKnowledge = new SqlFilterPlayerGameKnowledge { IdTeam = _id };
            // This query uses ServerConfiguration.ConnectionParameters instead of the sqlHandler
            // passed in.
            _gameKnowledgeDic = SqlQuery.Select<SqlTablePlayerGameKnowledge, SqlDictionaryPlayerGameKnowledge>( filterPlayerGameKnowledge, ServerConfiguration.ConnectionParameters );

            foreach (SqlPlayerJoin sqlPlayer in _sqlPlayers.DataList.Cast<SqlPlayerJoin>())
            {
                // Only the first matching player is kept, because the id stops being 0 after it is
                // set.
                if ( _idOffToLog == 0 )
                {
                    if ( sqlPlayer.IdPlayerType.HasValue && sqlPlayer.IdPlayerType == idOffToLogType)
                    {
                        _idOffToLog = sqlPlayer.Id;
                    }
                }
                if ( _idDefToLog == 0 )
                {
                    if ( sqlPlayer.IdPlayerType.HasValue && sqlPlayer.IdPlayerType == idDefToLogType)
                    {
                        _idDefToLog = sqlPlayer.Id;
                    }
                }

                SqlSkill skillOne = null;
                SqlSkill skillTwo = null;

                // A skill row is fetched only when the id is neither null nor 0. That can mean up
                // to two extra queries per player.
                if ( sqlPlayer.IdSkillOne != 0 && sqlPlayer.IdSkillOne != null )
                {
                    SqlFilterSkill sqlFilterSkill = new SqlFilterSkill();
                    sqlFilterSkill.Id = sqlPlayer.IdSkillOne;
                    skillOne = SqlQuery.SelectUnique<SqlSkill, SqlTableSkill>( sqlFilterSkill, sqlHandler );
                }

                if ( sqlPlayer.IdSkillTwo != 0 && sqlPlayer.IdSkillTwo != null )
                {
                    SqlFilterSkill sqlFilterSkill = new SqlFilterSkill();
                    sqlFilterSkill.Id = sqlPlayer.IdSkillTwo;
                    skillTwo = SqlQuery.SelectUnique<SqlSkill, SqlTableSkill>( sqlFilterSkill, sqlHandler );
                }

                Player player = new Player( sqlPlayer, Index, _typeLeague );
                player.InitMatch(infoPlayerMatchModifierDictionary.DataList, _sqlInjuries, skillOne, skillTwo);
                // Add throws if two joined rows share a player id.
                _players.Add( player.Id, player );
            }

            // Création des listes des joueurs sur le terrains
            _teamSelect = new TeamSelect( _match, _match.Rand, _id, _players );
            // Each team starts the match with three timeouts.
            NbTimeOut = 3;
        }

        /// <summary>
        /// Release fsm.
        /// </summary>
        public void Release( uint idWorld, SqlHandler sqlHandler )
        {
            // With idWorld 0 nothing is persisted at all, including player results and knowledge.
            if ( idWorld != 0 )
            {
                SqlFilterInfoCurrent filterInfoCurrent = new SqlFilterInfoCurrent { IdWorld = idWorld };
                SqlInfoCurrent infoCurrent = SqlQuery.SelectUnique<SqlInfoCurrent, SqlTableInfoCurrent>( filterInfoCurrent, sqlHandler );

                // store result
                foreach ( KeyValuePair<ulong, Player> pair in _players )
                {
                    // Each player writes its result using its original joined row, the injury
                    // table and the current day from the world's info row.
                    pair.Value.ReleaseMatch( _sqlPlayers.Data[pair.Key], _sqlInjuries, infoCurrent.Day.Value, _match.Rand, sqlHandler );
                }

                // store CurrentGamePlanKnowledge
                foreach ( SqlPlayerGameKnowledge gameKnowledge in _playerGameKnowledges )
                {
                    // An Id of 0 marks a record that came from neither the database nor an earlier
                    // insert, so it is inserted. Stored records are updated through a new object
                    // that carries only Id and Knowledge.
                    if (gameKnowledge.Id == 0)
                    {
                        SqlQuery.Insert<SqlTablePlayerGameKnowledge>(gameKnowledge, sqlHandler);
                    }
                    else
                    {
                        SqlPlayerGameKnowledge gameKnowledgeToUpdate = new SqlPlayerGameKnowledge( gameKnowledge.Id, gameKnowledge.Knowledge.Value );
                        SqlQuery.Update<SqlTablePlayerGameKnowledge>(gameKnowledgeToUpdate, sqlHandler);
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void InitGame()
        {
            // Depends on WR through TE being contiguous in Player_Type, and on InitRoster having
            // filled _playersOnField first.
            NbReceivers = _playersOnField.Count(player => player.Job.type >= Player_Type.WR && player.Job.type <= Player_Type.TE);
        }

        /// <summary>
        /// 
        /// </summary>
        public void ReleaseGame()
        {
            // Clearing CurrentGame means SetGame must be called again before the next Placement.
            NbReceivers = 0;
            CurrentGame = null;
            _teamData.Reset();
        }

        /// <summary>
        /// 
        /// </summary>
        public void InitRoster()
        {
            // The attacking team uses the match's attack criteria, and the other team uses the
            // defence criteria.
            TypeGameGeneral typeGameGeneral = (Index == _match.GetAttackIndex() ) ? TypeGameGeneral.ATTACK : TypeGameGeneral.DEFENSE;
            SqlGamePlanCriteria criteria = typeGameGeneral == TypeGameGeneral.ATTACK ? _match.CriteriaAttack : _match.CriteriaDefense;

            // Maps each formation item id to the id of the player TeamSelect chose for it.
            Dictionary<uint, ulong> idByItems = _teamSelect.GetPlayerByItem(CurrentGame, criteria, typeGameGeneral);

            // create a solution and add players
            foreach ( GamePlayer gamePlayer in CurrentGame.GamePlayers )
            {
                // Throws KeyNotFoundException if TeamSelect left a formation item of CurrentGame
                // unfilled.
                ulong id = idByItems[gamePlayer.PlayerJob.IdFormationItem];
                Player player = _players[id];

                // These Adds throw on duplicate keys, so ReleaseRoster must empty the collections
                // between plays.
                _playerAndGame.Add(player, gamePlayer);
                _playersOnField.Add( player );
                PlayerAndJob.Add( gamePlayer.PlayerJob, player );

                // Only players in C, T or G jobs are reported to the replay logger as having
                // played.
                if ( gamePlayer.PlayerJob.type == Player_Type.C || gamePlayer.PlayerJob.type == Player_Type.T || gamePlayer.PlayerJob.type == Player_Type.G )
                {
                    _match.ReplayLogger.TryAddMatchPlayed(player, IsStarter(player));
                }
            }
        }

        private bool IsStarter(Player player)
        {
            // The choice between the offence and defence starter lists follows the player's own
            // type, not the job they fill on this play.
            if (player.TypePlayer == Player_Type.C || player.TypePlayer == Player_Type.G || player.TypePlayer == Player_Type.T)
            {
                return _teamSelect.IsStarter(player.Id, (int)PlayerGamePosition.OFFENSE);
            }
            else
            {
                return _teamSelect.IsStarter(player.Id, (int)PlayerGamePosition.DEFENSE);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void ReleaseRoster()
        {
            // Empties all three per-play collections, so the next InitRoster can add the same
            // players and jobs again.
            foreach ( Player player in _playersOnField )
            {
                _playerAndGame[player] = null;
            }

            _playerAndGame.Clear();
            _playersOnField.Clear();
            PlayerAndJob.Clear();
        }

        /// <summary>
        /// 
        /// </summary>
        public void InitPlayers()
        {
            // Takes the first leader found on the field. leaderShape is MoralBase times 0.1, so
            // MoralBase 70 gives 7; with no leader it is 0.
            Player leaderAtt = PlayerAndJob.Values.FirstOrDefault(player => player.IsLeader);
            float leaderShape = (leaderAtt != null) ? leaderAtt.MoralBase * 0.1f  : 0;

            foreach ( KeyValuePair<PlayerJob, Player> pair in PlayerAndJob )
            {
                bool bQb60 = false;
                // bQb60 is true when any team match modifier row names CurrentGame's id. The
                // result is the same for every player in the loop.
                if(_sqlInfoTeamMatchModifiers.DataList.FirstOrDefault(info => info.IdGame == (uint)CurrentGame.ID) != null)
                    bQb60 = true;

                // Needs InitPlayerGameKnowledge to have run first, or the knowledge lookup throws
                // KeyNotFoundException.
                pair.Value.InitGame( pair.Key, _playerCurrentGameKnowledges[pair.Value.Id].Knowledge.Value, bQb60,leaderShape );
                // Body data is collected here so that Init(PlayerBodyFSM) and UpdatePlacement can
                // work on it.
                PlayerBodyDatas.Add( pair.Value.BodyData );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void ReleasePlayers()
        {
            // process playerModifiers
            ProcessPlayerModifier();

            // release
            foreach ( KeyValuePair<PlayerJob, Player> pair in PlayerAndJob )
            {
                // ProcessPlayerModifier above reads _playersOnField, so ReleasePlayers must run
                // before ReleaseRoster, as it does in OnReInit and ExitGame.
                pair.Value.ReleaseGame();
            }

            // PlayerLogicDatas was filled by Init(AbstractPlayerLogic), and both lists are
            // refilled on the next play.
            PlayerBodyDatas.Clear();
            PlayerLogicDatas.Clear();
        }

        /// <summary>
        /// 
        /// </summary>
        public void InitPlayerGameKnowledge()
        {
            // Stored rows for CurrentGame only. They are consulted when a player has no record
            // from an earlier play of this match.
            List<SqlPlayerGameKnowledge> existingKnowledges = _gameKnowledgeDic.Data.Values.Where(item => item.IdGame == (uint)CurrentGame.ID).ToList();

            foreach ( KeyValuePair<PlayerJob, Player> pair in PlayerAndJob )
            {
                // A record from an earlier play of this match wins over the stored row. Removing
                // it here keeps the list free of duplicates when the release step adds it back.
                SqlPlayerGameKnowledge gameKnowledge = _playerGameKnowledges.FirstOrDefault(spgk => spgk.IdGame == (ulong)CurrentGame.ID && spgk.IdPlayer == pair.Value.Id );
                if ( gameKnowledge != null )
                {
                    // player is already in game list
                    _playerGameKnowledges.Remove(gameKnowledge);
                }
                else
                {
                    // get from database
                    gameKnowledge = existingKnowledges.FirstOrDefault( knowledge => knowledge.IdPlayer == pair.Value.Id );
                    // A player with no record anywhere starts from knowledge 0.
                    if ( gameKnowledge == null )
                    {
                        gameKnowledge = new SqlPlayerGameKnowledge();
                        gameKnowledge.IdGame = (uint)CurrentGame.ID;
                        gameKnowledge.IdPlayer = pair.Value.Id;
                        gameKnowledge.Knowledge = 0;
                    }
                }

                // Add throws if the same player fills two jobs in PlayerAndJob.
                _playerCurrentGameKnowledges.Add( pair.Value.Id, gameKnowledge );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void ReleasePlayerGameKnowledge()
        {
            foreach ( Player player in _playersOnField )
            {
                SqlPlayerGameKnowledge knowledge = _playerCurrentGameKnowledges[player.Id];

                // compute knowledge progression
                float knowledgeChange;

                // Gain shrinks as knowledge rises: 40 gives (60/5)*0.05 = 0.6, so 40.6, and 90
                // gives 0.1. Knowledge of 0 or less gets a flat 0.495, and the total is capped at
                // 99.
                if ( knowledge.Knowledge > 0 )
                {
                    knowledgeChange = ( ( 100 - knowledge.Knowledge.Value ) / 5 ) * 0.05f;
                }
                else
                {
                    knowledgeChange = 0.495f;
                }

                // update in list
                knowledge.Knowledge = Math.Min( 99, knowledge.Knowledge.Value + knowledgeChange );
                // The updated record returns to the match-long list for the next play or for
                // Release.
                _playerGameKnowledges.Add( knowledge );
            }

            // release
            _playerCurrentGameKnowledges.Clear();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Init( AbstractPlayerLogic fsm )
        {
            // Each player on the field gets its logic data from the given FSM and is initialised
            // with it. This must run after InitRoster and before DispatchPlayerActions, which
            // iterates PlayerLogicDatas.
            foreach ( Player player in _playersOnField )
            {
                player.LogicData = fsm.GetData( player );
                player.LogicData.Init( fsm );
                PlayerLogicDatas.Add( player.LogicData );
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Init( PlayerBodyFSM fsm )
        {
            // Works only on body data gathered by InitPlayers, so it must follow Placement entry.
            foreach ( PlayerBodyFSMData data in PlayerBodyDatas )
            {
                data.Init( fsm );
            }
        }

        public void Accept(IVisitor visitor)
        {
            visitor.Visit(this);
        }

        public void SetGame( Game game )
        {
            // Must be called before the Placement event, because EnterPlacement reads CurrentGame
            // through InitRoster and the knowledge setup.
            CurrentGame = game;
        }

        public void CurrentDriveIncrease()
        {
            CurrentDrive++;
        }

        public int GetGameId(SqlGamePlanCriteria sqlCriteriaSource, TypeGameGeneral typeGameGeneral, TypeGameSpecific typeGameSpecific , int idGameAttackSelected)
        {
            // Returns 0 when no branch sets a game, for example a NORMAL play with a general type
            // other than ATTACK or DEFENSE.
            ulong idGame = 0;
            if (typeGameSpecific == TypeGameSpecific.NORMAL)
            {
                switch (typeGameGeneral)
                {
                    case TypeGameGeneral.ATTACK:
                        // The defence lookup also receives the attacking game id, so attack must
                        // be chosen first.
                        idGame = _match.GameBookLight.GetGame(typeGameGeneral, typeGameSpecific, _listGame, _sqlPlanLightAtt);
                        break;
                    case TypeGameGeneral.DEFENSE:
                        idGame = _match.GameBookLight.GetGame(typeGameGeneral, typeGameSpecific, _listGame, _sqlPlanLightDef, idGameAttackSelected);
                        break;
                }
            }
            else if (typeGameSpecific == TypeGameSpecific.Undefined)
            {
                // Play1Game's fake-kick question (Undefined): whether a punt or field goal turns into
                // a play is the full book's, read off the team's special plan (1 for a play, else 0).
                idGame = _match.GameBook.GetGame(sqlCriteriaSource, typeGameGeneral, typeGameSpecific, _sqlCriteriaSpecial, _listGame, _sqlPlanSpecial, idGameAttackSelected);
            }
            else
            {
                // Every other specific type is picked from the light book with no plan sliders.
                idGame = _match.GameBookLight.GetGame(typeGameGeneral, typeGameSpecific, _listGame, null);
            }
            return (int)idGame;
        }

        private void DispatchPlayerActions()
        {
            // For each player the GamePlayer's actions are queued before ParsePlaybook is sent,
            // and Announcing follows, so the player starts parsing with a full PRE_SNAP queue.
            foreach ( PlayerLogicFSMData data in PlayerLogicDatas )
            {
                List<PlayerAction> actions = _playerAndGame[data.Player].PlayerActions;
                data.ActionsStep = Playbook_Actions_Step.PRE_SNAP;
                foreach ( PlayerAction action in actions )
                {
                    data.Actions.Enqueue(action);
                }

                data.Send(Player.EventID.ParsePlaybook);
                data.Send(Player.EventID.Announcing);
            }
        }
			
		public void ProcessTimeOutFoulsAndInjuries(TeamData teamData )
		{
			// Timeouts, fouls and injuries are only rolled for normal formations.
			if (_match.CurrentGameFormationType != Match.GameFormationType.Normal)
			{
				return;
			}
				
			//TIMEOUT
			if((NbTimeOut>0 && !isUserTeam) || askTimeout)
			{
				int randTimeOut=0;
					
				// Two specific draws out of the RandClamped(100) range call a timeout, and so does
				// askTimeout.
				randTimeOut = _match.Rand.RandClamped(100);
		
				if((randTimeOut == 42 || randTimeOut == 86 || askTimeout) )
				{
					NbTimeOut--;
					askTimeout=false;

					// A timeout ends the method, so no fouls or injuries are rolled on that
					// announcement.
					_match.MatchData.Send(Match.EventID.TimeOut, new EvArgTimeOut(Index) );
					return;
				}
			}
				
			//FOULE ET BLESSURE
			foreach ( Player player in _playersOnField )
			{
				// The foul chance is multiplied by 10 to compare with a 0 to 1000 draw. A chance
				// of 2.5 gives 25, so draws up to 25 foul.
				int  chanceOfFoul = _match.Rand.RandClamped(1000);
				
				if (chanceOfFoul <= (_match.Formula.GetFoulChance(player, LostYardOnFoul).Value * 10))
				{
					// Each sub-roll splits its values unevenly, with 0 and 1 for the first foul, 2
					// and 3 for the second and 4 for the last. Types not listed get no foul, but
					// the loop still stops.
					switch (player.Job.type)
					{
						//offense ligne
						case Player_Type.C:
						case Player_Type.G:
						case Player_Type.T:
							int  randOffLine = _match.Rand.RandClamped(5);
							switch (randOffLine)
							{
								case 0:
								case 1:
									player.LogicData.FoulDone = Foul.Holding;
									break;
								case 2:
								case 3:
									player.LogicData.FoulDone = Foul.OffsideOffense;
									break;
								case 4:
									player.LogicData.FoulDone = Foul.PersonalOffense;
									break;
							}
							break;
						//offense skil players
						case Player_Type.QB:
							int  randOffSkill = _match.Rand.RandClamped(5); 
							switch (randOffSkill)
							{
								case 0:
								case 1:
									player.LogicData.FoulDone = Foul.DelayOfGame;
									break;
								case 2:
								case 3:
									player.LogicData.FoulDone = Foul.OffsideOffense;
									break;
								case 4:
									player.LogicData.FoulDone = Foul.PersonalOffense;
									break;
							}
							break;
						case Player_Type.WR:
						case Player_Type.HB:
						case Player_Type.FB:
						case Player_Type.TE:
							int  randOffSkillPlayers = _match.Rand.RandClamped(3);
							switch (randOffSkillPlayers)
							{
								case 0:
								case 1:
									player.LogicData.FoulDone = Foul.OffsideOffense;
									break;
								case 2:
									player.LogicData.FoulDone = Foul.PersonalOffense;
									break;
							}
							break;
						//def ligne
						case Player_Type.DE:
						case Player_Type.DT:
							int randomDefLine = _match.Rand.RandClamped(5);
							switch (randomDefLine)
							{
								case 0:
								case 1:
									player.LogicData.FoulDone = Foul.OffsideDefense;
									break;
								case 2:
								case 3:
									player.LogicData.FoulDone = Foul.IllegalUseOfHands;
									break;
								case 4:
									player.LogicData.FoulDone = Foul.PersonalDefense;
									break;
							}
							break;
						//def skil players
						case Player_Type.CB:
						case Player_Type.FS:
						case Player_Type.SS:
						case Player_Type.MLB:
						case Player_Type.OLB:
							int  randDefSkillPlayers = _match.Rand.RandClamped(3);
							switch (randDefSkillPlayers)
							{
								case 0:
								case 1:
									player.LogicData.FoulDone = Foul.IllegalUseOfHands;
									break;
								case 2:
									player.LogicData.FoulDone = Foul.PersonalDefense;
									break;
							}
							break;
						default:
							break;
					}
					// The first foul ends the loop. Later players are not re-rolled and keep their
					// previous FoulDone, and neither the fouling player nor any later player gets
					// an injury roll.
					return;
				}
				
				// A player who did not foul is cleared and then rolled for injury with the
				// formula's chance.
				player.LogicData.FoulDone = Foul.None;
				player.Injure(_match.Rand, _match.Formula.GetInjuryChance(player).Value);
			}
		}
			
			private int SumMotivationEvent( List<TypeMatchMotivationEvent> events, bool isBonus)
			{
				// Adds a fixed weight per event, for example Align plus OffSack gives 5 + 8 = 13.
				// Events without a case add 0. Only when isBonus is true is each event also logged
				// under Off or Def.
				int sum = 0;
				if(events.Count >0)
				{
					foreach(var ev in events)
					{
						if(isBonus)
							_match.AddEvent((Index == _match.GetAttackIndex()) ? "Off":"Def", ev.ToString() );
						
						switch(ev)
						{
							case TypeMatchMotivationEvent._matchMotivationAlign :
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffTurnover :
								sum+=15;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefTurnover:
								sum+=15;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffSack:
								sum+=8;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefSack:
								sum+=3;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffFairCatch:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefFairCatch:
								sum+=3;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffTd:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefTd:
								sum+=10;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffTdRush:
								sum+=15;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefTdRush:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffSafety:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefSafety:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffBlockPunt:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefBlockPunt:
								sum+=15;
								break;
							case TypeMatchMotivationEvent._matchMotivationOffInterception:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationDefInterception:
								sum+=5;
								break;
							case TypeMatchMotivationEvent._matchMotivationPerf:
								sum+=5;
								break;
						}
					}					
				}
				return sum;
			}
	
        /// <summary>
        /// Handle events range.
        /// </summary>
        public void ProcessPlayerModifier()
        {
            //evenement avant rajoute momentum shape motiv
            int sumMotivationBonus = 0;
            int sumMotivationMalus = 0;
            Dictionary<ulong, List<TypeMatchMomentumEvent>> momentumEvents; 
            List<ulong> shapeMinus;
			
            // The attacking team takes offensive events as its bonus and defensive events as its
            // malus, and the defending team takes them the other way round.
            if ( Index == _match.GetAttackIndex() )
            {
                sumMotivationBonus = SumMotivationEvent(_match.MotivationEventsOff, false);
                sumMotivationMalus = SumMotivationEvent(_match.MotivationEventsDef, false);
                momentumEvents = _match.MomentumEventsOff;
                shapeMinus = _match.ShapeMalusOff;
            }
            else
            {
                sumMotivationBonus = SumMotivationEvent(_match.MotivationEventsDef, false);
                sumMotivationMalus = SumMotivationEvent(_match.MotivationEventsOff, false);
                momentumEvents = _match.MomentumEventsDef;
                shapeMinus = _match.ShapeMalusDef;
            }
			
			
			foreach ( KeyValuePair<ulong, Player> pair in _players )
			{
				// A listed player on the attacking team loses ShapeNeg, while a listed player on
				// the defending team loses Shape instead.
				bool isShapeMinus = (shapeMinus.Contains(pair.Key) && Index == _match.GetAttackIndex());
				
				// shapeActionValue is computed for every player, and bench players recover half of
				// it.
				float shapeActionValue = _match.Formula.GetShapeLeftValue(pair.Value, false).Value;
				//time on field
				if(_playersOnField.Contains(pair.Value) )
				{
					// Players on the field get the full motivation sums, lose shape and momentum
					// by the formula values, and regain one momentum per recorded momentum event.
					pair.Value.MotivationBonus += sumMotivationBonus;
					pair.Value.MotivationMalus += sumMotivationMalus;
					
					pair.Value.Shape -= shapeActionValue;
					if(isShapeMinus)
					{
						pair.Value.ShapeNeg -= 1.0f;
					}
					else if(shapeMinus.Contains(pair.Key) )
					{
						pair.Value.Shape -= 1.0f;
					}
						
					pair.Value.Momentum -= _match.Formula.GetMomentumLeftValue(pair.Value).Value;
						
					if(momentumEvents.ContainsKey(pair.Key) )
					{
						pair.Value.Momentum += momentumEvents[pair.Key].Count;
					}

					_match.AddEvent(pair.Value.Job + " " + Index, "Shape      " + pair.Value.Shape);
				}
				else
				{
					// Bench players get half the sums with integer division, so 15 gives 7. They
					// regain half the shape value, and NbGameOut counts down without going below
					// 0.
					pair.Value.MotivationBonus += sumMotivationBonus / 2;
					pair.Value.MotivationMalus += sumMotivationMalus / 2;
					pair.Value.Shape +=  (shapeActionValue / 2.0f);

						if(pair.Value.NbGameOut>0)
							pair.Value.NbGameOut--;
				}
			}
        }

       /// <summary>
       /// 
       /// </summary>
        public void ProcessHalfTime()
        {
            // Every player, on the field or not, gains 5 shape, and the timeouts are reset to
            // three.
            foreach ( Player player in _players.Values )
            {
                player.Shape = player.Shape + 5;
            }
            NbTimeOut = 3;
        }

        public Player GetPlayerByID( ulong id )
        {
            // Searches only the players filling a job on the current play, and returns null when
            // none matches.
            return PlayerAndJob?.Values.FirstOrDefault(player => player.Id == id);
        }

        /// <summary>
        /// Execute fsm.
        /// </summary>
        public override void Execute(StateMachineData data)
        {
            // Calls base.Execute until the event queue is empty, so events queued while handling
            // are processed in the same tick.
            TeamData _teamData = data as TeamData;

            while ( _teamData.eventDeque.Count > 0 )
            {
                base.Execute(data);
            }

            // Team messages go to every player on the field except the sender, which is compared
            // by reference.
            foreach ( TeamData.TeamMsg msg in _teamData.TeamMessages )
            {
                foreach ( Player player in _playersOnField )
                {
                    if ( (object)msg.sender != player ) // remove this comparison to send message to all receivers
                    {
                        player.LogicData.Send( msg.id, msg.arg );
                    }
                }
            }

            _teamData.TeamMessages.Clear();

            // Player messages go to whoever fills msg.job. Both lists are cleared afterwards so
            // nothing is delivered twice.
            foreach ( TeamData.PlayerMsg msg in _teamData.PlayerMessages )
            {
                PlayerLogicFSMData player = PlayerAndJob[msg.job].LogicData;
                player.Send( msg.id, msg.arg );
            }

            _teamData.PlayerMessages.Clear();
        }

        void OnPlayerAnnouncement( object[] args, StateMachineData data )
        {
            // args[0] must be the matching event argument type, or the cast throws.
            OnPlayerAnnouncement( data as TeamData, (EvArgTeamPlayerAnnoucement)args[0] );
        }

        void OnPlayerBlockTarget( object[] args, StateMachineData data )
        {
            OnPlayerBlockTarget( data as TeamData, (EvArgTeamOpponentBlock)args[0] );
        }

        void OnPlayerReleaseTarget( object[] args, StateMachineData data)
        {
            OnPlayerReleaseTarget( data as TeamData, (EvArgTeamOpponentBlock)args[0] );
        }

        void OnReInit( object[] args, StateMachineData data )
        {
            // Same order as ExitGame: game, then players, which needs the roster, then knowledge,
            // then roster.
            ReleaseGame();
            ReleasePlayers();
            ReleasePlayerGameKnowledge();
            ReleaseRoster();
        }

        void OnPlacement( object[] args, StateMachineData data )
        {
            TeamData teamData = data as TeamData;
            EvArgTeamPlacement arg = (EvArgTeamPlacement)args[0];

            // Drops messages left in TeamData from an earlier play.
            teamData.PlayerMessages.Clear();
            teamData.TeamMessages.Clear();
        }

        void EnterPlacement( StateMachineData data )
        {
            // Order matters: the roster must exist before knowledge is looked up, knowledge before
            // players are set up, and the roster before receivers are counted.
            InitRoster();
            InitPlayerGameKnowledge();
            InitPlayers();
            InitGame();
        }

        void ExitPlacement( StateMachineData data )
        {
        }

        void UpdatePlacement( StateMachineData data )
        {
            foreach(PlayerBodyFSMData bodyData in PlayerBodyDatas)
            {
                // The formation point is scaled by Direction.Y on both axes and offset by the game
                // position. For example, point (2, -5) with Direction.Y -1 at game position (50,
                // 20) gives (48, 25), which is then clamped to the field.
                system.Point3D position = _playerAndGame[bodyData.Player].Position;
                     
                position = new system.Point3D(position.X * Direction.Y + _match.GamePosition.X, _playerAndGame[bodyData.Player].Position.Y * Direction.Y + _match.GamePosition.Y, _playerAndGame[bodyData.Player].Position.Z);
                system.Point3D limitedPosition = Field.ClampInField(position);


                EvArgPlayerPlacement arg = new EvArgPlayerPlacement(limitedPosition, Direction, _playerAndGame[bodyData.Player].NbPoints);
                bodyData.Send(Player.EventID.Placement, arg );
            }
        }

        void OnPlayerAnnouncement( TeamData teamData, EvArgTeamPlayerAnnoucement arg )
        {
            // Records, for each opponent job, which of this team's players announced it and at
            // what distance. It also counts how many opponents each player announced.
            if ( !teamData.AnnouncementTargets.ContainsKey( arg.opponentJob ) )
            {
                teamData.AnnouncementTargets[arg.opponentJob] = new List<JobAndDistance>();
            }

            teamData.AnnouncementTargets[arg.opponentJob].Add( new JobAndDistance( arg.playerJob, arg.distance ) );
            
            if ( !teamData.AnnouncementNumber.ContainsKey( arg.playerJob ) )
            {
                teamData.AnnouncementNumber[arg.playerJob] = 0;
            }
            teamData.AnnouncementNumber[arg.playerJob] = teamData.AnnouncementNumber[arg.playerJob] + 1;
        }

        void EnterAnnouncement( StateMachineData data )
        {
            // The counter starts negative to lengthen the phase. With a 0.5 second logic step the
            // attacker starts at -6, and the defender starts at 0.
            TeamData teamData = (TeamData)data;
			//timer pour la sélec des offensifs quand c'est la team attaquante
			//les QB et Receveur peuvent communiquer pendant se temps ce qui donne un bonus
			//constant	
			if(_match.GetAttackIndex() == Index) //attaquant
				teamData.AnnouncementNbSteps = -(int)((float)3 / _match.GameTime.LogicGameStepInSecond);
			else
				teamData.AnnouncementNbSteps = -(int)((float)0 / _match.GameTime.LogicGameStepInSecond);
			// Actions are dispatched before timeout and foul rolls. A timeout then sends its match
			// event while players already hold their actions.
			DispatchPlayerActions();
			ProcessTimeOutFoulsAndInjuries(teamData);
        }
			
        void UpdateAnnouncement(StateMachineData data)
        {
            TeamData teamData = (TeamData)data;
            // The post-increment leaves after the check sees a value above 7. Starting from 0,
            // that happens on the ninth update.
            bool shouldLeave = teamData.AnnouncementNbSteps++ > 7;
            bool hasReAnnounced = false;

            if ( teamData.AnnouncementTargets.Count > 0 )
            {
                foreach ( PlayerJob job in teamData.AnnouncementTargets.Keys )
                {
                    List<JobAndDistance> playerDistances = teamData.AnnouncementTargets[job];
                    // When several players announce one opponent, the list is sorted, the first
                    // entry keeps it and every other player is told to re-announce. Any conflict
                    // holds the team in Announcement for this update.
                    if ( playerDistances.Count > 1 )
                    {
                        shouldLeave = false;
                        playerDistances.Sort();
                        while ( playerDistances.Count > 1 )
                        {
                            PlayerAndJob[playerDistances[1].job].LogicData.Send(Player.EventID.ReAnnouncing, null);
                            playerDistances.RemoveAt(1);
                            hasReAnnounced = true;
                        }
                    }
                }

                // A re-announcement, or any announcement during the negative lead-in, restarts the
                // wait from 0. This cuts an attacker's lead-in short.
                if ( hasReAnnounced || teamData.AnnouncementNbSteps < 0 )
                {
                    teamData.AnnouncementNbSteps = 0;
                }
            }

            if ( shouldLeave )
            {
                // Targets are cleared before moving to Game, so UpdateGame only sees announcements
                // made after the snap.
                teamData.AnnouncementTargets.Clear();
                teamData.Send(Team.EventID.Game);
            }
        }

        void OnPlayerBlockTarget( TeamData teamData, EvArgTeamOpponentBlock arg )
        {
            // Adds a copy of the blocker's job at most once per opponent. The check relies on
            // PlayerJob equality.
            if ( !teamData.BlockTargets.ContainsKey( arg.opponentJob ) )
            {
                teamData.BlockTargets[arg.opponentJob] = new List<PlayerJob>();
            }

            if ( !teamData.BlockTargets[arg.opponentJob].Contains( arg.playerJob ) )
            {
                teamData.BlockTargets[arg.opponentJob].Add( new PlayerJob(arg.playerJob) );
            }
        }

        void OnPlayerReleaseTarget( TeamData teamData, EvArgTeamOpponentBlock arg )
        {
            // Removes the blocker only if it is recorded for that opponent, and ignores unknown
            // pairs.
            if ( teamData.BlockTargets.ContainsKey( arg.opponentJob ) && teamData.BlockTargets[arg.opponentJob].Contains( arg.playerJob ) )
            {
                teamData.BlockTargets[arg.opponentJob].Remove( arg.playerJob );
            }
        }

        void EnterGame( StateMachineData data )
        {
            // Every player's logic receives ExecuteActions once, on entering Game.
            foreach ( PlayerLogicFSMData player in PlayerLogicDatas )
            {
                player.Send(Player.EventID.ExecuteActions);
            }
        }

        void ExitGame( StateMachineData data )
        {
            // Same release sequence as OnReInit, so a ReInit from Game needs no action of its own.
            ReleaseGame();
            ReleasePlayers();
            ReleasePlayerGameKnowledge();
            ReleaseRoster();
        }

        void UpdateGame( StateMachineData data )
        {
            TeamData teamData = (TeamData)data;

            if ( teamData.AnnouncementTargets.Count > 0 )
            {
                // Players chosen as blockers in this update are removed from later opponents'
                // lists, so no player gets CanBlock twice in one update.
                List<PlayerJob> selectedDefenders = new List<PlayerJob>();

                foreach ( PlayerJob opponentJob in teamData.AnnouncementTargets.Keys )
                {
                    List<JobAndDistance> playerDistances = teamData.AnnouncementTargets[opponentJob];
                    playerDistances.Sort();

                    for (int i = 0; i < playerDistances.Count; i++)
                    {
                        if (selectedDefenders.Contains(playerDistances[i].job))
                        {
                            playerDistances.RemoveAt(i);
                            i--;
                        }
                    }

                    // If exactly one blocker already holds the opponent, every remaining announcer
                    // gets CanAssist. With two or more blockers nothing is sent.
                    if ( teamData.BlockTargets.ContainsKey( opponentJob ) && teamData.BlockTargets[opponentJob].Count > 0 )
                    {
                        if ( teamData.BlockTargets[opponentJob].Count == 1 )
                        {
                            foreach ( JobAndDistance job in playerDistances )
                            {
                                PlayerAndJob[job.job].LogicData.Send(Player.EventID.CanAssist, new EvArgPlayerJob(opponentJob ) );

								teamData.AnnouncementNumber[job.job] = teamData.AnnouncementNumber[job.job] - 1;
                            }
                        }
                    }
                    else
                    {
                        if ( playerDistances.Count > 0 )
                        {
                            // The new empty list is only filled when blockers confirm through
                            // TargetBlock events.
                            teamData.BlockTargets[opponentJob] = new List<PlayerJob>();
							//le preferres est le plus proche
							//s'il ne parvient pas a choisir le plus proches
							//on boucle pour sleectionner un deuxieme
							//ce qui donne plus d'aide sur les debordement
							
							// BLOCKING AFFECTATION
							
							JobAndDistance jobChosen = playerDistances[0];
							// distanceWithBonus is always 1, so only the first entry beats 11, and
							// the sorted head of the list is chosen. Every announcer's count is
							// still decreased.
							int minDistance = 11;
							foreach ( JobAndDistance job in playerDistances )
							{
								int distanceWithBonus = 1;
								if(distanceWithBonus < minDistance)
								{
									minDistance = distanceWithBonus;
									jobChosen = job;
								}
								teamData.AnnouncementNumber[job.job] = teamData.AnnouncementNumber[job.job] - 1;
							}
							//raz le counter du joueurs pris
							playerDistances.Remove(jobChosen);
							selectedDefenders.Add(jobChosen.job);
											
							// CanBlock is sent with priority so it goes ahead of the player's
							// other pending events.
							PlayerAndJob[jobChosen.job].LogicData.SendPriority(Player.EventID.CanBlock, new EvArgPlayerJob(opponentJob) );

								//le choix pour le 2e joueur doit etre tres bas
							if(jobChosen.distance < 2 && playerDistances.Count > 0)
							{
								PlayerAndJob[playerDistances[0].job].LogicData.SendPriority(Player.EventID.CanBlock, new EvArgPlayerJob(opponentJob ) );
								selectedDefenders.Add(playerDistances[0].job);
								playerDistances.RemoveAt(0);
							}
                        }
                    }
                }

                // Both maps are cleared after each pass, so each announcement is handled once.
                teamData.AnnouncementTargets.Clear();
                teamData.AnnouncementNumber.Clear();
            }
        }
    }
}
