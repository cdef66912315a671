/*
 * Caches data fetched from the server for the client behind a single lazily created instance: full
 * teams, managers per team, the player type table, and aggregated team statistics per filter. Each
 * Select method answers from its cache at once when it can. Otherwise it records the callback in a
 * pending holder, and later callers for the same key join that holder's waiting list instead of
 * starting a second request while one is pending. The Completed handlers store the result, run the
 * queued callbacks and clear the list; a failed team, manager or statistic request drops its
 * pending entry so the next call retries. Invalidate empties the team, manager and statistic
 * caches but keeps the player type table.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DataBaseLite;
using DataBaseLite.Handler;
using Server.Sql.Object;
using Server.Sql.Filter;
using Client.DataView;

namespace Client.Utils
{
    public class ServerData
    {
        #region Nested Classe
        /// <summary>
        /// Carries the requested id and the caller's callback through the untyped param of
        /// TeamCommon.GetDictionary to CallbackSendDefaultTeam.
        /// </summary>
        class InfoDataTeam
        {
            public ulong IdTeam;
            public SelectFullTeamCompleted Callback;
        }

        /// <summary>
        /// Tracks one in-flight full-team request: SetResult runs every callback queued while
        /// IsCurrentlyLoading was true with the same FullTeam. The holder stays in
        /// _infoLoadedTeamDic afterwards, with IsCurrentlyLoading false.
        /// </summary>
        class InfoLoadedTeam
        {
            public bool IsCurrentlyLoading { get; private set; }
            public FullTeam Team { get; private set; }
            public List<SelectFullTeamCompleted> CallBackList { get; private set; }

            public InfoLoadedTeam(SelectFullTeamCompleted callBack)
            {
                IsCurrentlyLoading = true;
                Team = null;
                CallBackList = new List<SelectFullTeamCompleted>() { callBack };
            }

            public void ExecuteCallBacks()
            {
                foreach (SelectFullTeamCompleted cb in CallBackList)
                    cb(Team);
            }

            /// <summary>
            /// Turns loading off and stores the team before running the callbacks, and empties the
            /// list only after all of them have run.
            /// </summary>
            public void SetResult(FullTeam team)
            {
                IsCurrentlyLoading = false;
                Team = team;
                ExecuteCallBacks();
                CallBackList.Clear();
            }
        }

        /// <summary>
        /// Same pending-request pattern as InfoLoadedTeam, applied to one team's manager.
        /// </summary>
        class InfoLoadedManager
        {
            public bool IsCurrentlyLoading { get; private set; }
            public SqlManager Manager { get; private set; }
            public List<SelectManagerCompleted> CallBackList { get; private set; }

            public InfoLoadedManager(SelectManagerCompleted callBack)
            {
                IsCurrentlyLoading = true;
                Manager = null;
                CallBackList = new List<SelectManagerCompleted>() { callBack };
            }

            public void ExecuteCallBacks()
            {
                foreach (SelectManagerCompleted cb in CallBackList)
                    cb(Manager);
            }

            public void SetResult(SqlManager manager)
            {
                IsCurrentlyLoading = false;
                Manager = manager;
                ExecuteCallBacks();
                CallBackList.Clear();
            }
        }

        /// <summary>
        /// Sent as request user state so the completion handlers can tell that the request came
        /// from this instance (Caller == this) and which team id it was for, even when the result
        /// does not carry that id.
        /// </summary>
        public class SqlManagerUserState
        {
            public Object Caller { get; set; }
            public ulong IdTeam { get; set; }

            public SqlManagerUserState(Object caller, ulong idTeam)
            {
                Caller = caller;
                IdTeam = idTeam;
            }
        }

        /// <summary>
        /// Holds a pending or finished statistics request for one filter; unlike the other holders,
        /// its result is enriched with team names before the callbacks run.
        /// </summary>
        class InfoStatAgrTeam
        {
            public bool IsCurrentlyLoading { get; private set; }
            public SqlDictionaryStatAgrTeam Dic { get; private set; }
            public List<SelectSqlStatAgrTeamCompleted> CallBackList { get; private set; }
            
            public InfoStatAgrTeam(SelectSqlStatAgrTeamCompleted callBack)
            {
                IsCurrentlyLoading = true;
                Dic = null;
                CallBackList = new List<SelectSqlStatAgrTeamCompleted>() { callBack };
            }

            /// <summary>
            /// Skips null callbacks, which AddStatInCache registers when it creates an entry with
            /// no caller.
            /// </summary>
            public void ExecuteCallBacks()
            {
                foreach (SelectSqlStatAgrTeamCompleted cb in CallBackList)
                    if (cb != null)
                        cb(Dic);
            }

            /// <summary>
            /// Sets each stat's TeamProfile to "City Name" and its Stadium from the team
            /// dictionary; a team with City "A" and Name "B" gives "A B". A stat whose IdTeam has
            /// no entry in dic makes the indexer throw KeyNotFoundException before any callback
            /// runs.
            /// </summary>
            public void BindWithTeams(SqlDictionaryTeam dic, object param)
            {
                foreach (SqlStatAgrTeam stat in Dic.DataList)
                {
                    SqlTeam team = dic.Data[Convert.ToUInt64(stat.IdTeam)];
                    stat.TeamProfile = String.Format("{0} {1}", team.City, team.Name);
                    stat.Stadium = team.StadiumName;                        
                }

                ExecuteCallBacks();
                CallBackList.Clear();
            }

            /// <summary>
            /// Clears IsCurrentlyLoading before the team names are bound. If GetDictionary answers
            /// later, a SelectStatAgrTeam call made in between gets Dic at once, before TeamProfile
            /// and Stadium are filled in. The callbacks queued so far only run inside
            /// BindWithTeams.
            /// </summary>
            public void SetResult(SqlDictionaryStatAgrTeam dic)
            {
                IsCurrentlyLoading = false;
                Dic = dic;
                TeamCommon.Instance.GetDictionary(new TeamCommon.CallbackComplete(BindWithTeams));                
            }
        }
        #endregion

        #region Attributs
        // Team cache
        private Dictionary<ulong, FullTeam> _fullTeamDic;
        /// <summary>
        /// Pending holders by team id; an entry stays here after its request succeeds, with
        /// IsCurrentlyLoading false.
        /// </summary>
        private Dictionary<ulong, InfoLoadedTeam> _infoLoadedTeamDic;

        // Manager cache
        private Dictionary<ulong, SqlManager> _fullManagerDic;
        /// <summary>
        /// Pending manager holders; SelectSqlManager tests only whether a key is present, and a
        /// finished entry is not reached because _fullManagerDic answers first.
        /// </summary>
        private Dictionary<ulong, InfoLoadedManager> _infoLoadedManagerDic;       

        // SelectTablePlayerType
        private SelectTablePlayerType selectTablePlayerType = new SelectTablePlayerType();        
        /// <summary>
        /// Null until the first load completes; Invalidate does not reset it.
        /// </summary>
        private SqlDictionaryPlayerType _playerTypeTable;
        /// <summary>
        /// Null means no request is pending, and GetPlayerTypeTable sends one only then. It is left
        /// empty after a successful answer and set back to null after an error, which lets the next
        /// call send a new request.
        /// </summary>
        private List<PlayerTypeCompleted> _PlayerTypeCallbackList;

        // SelectStatAgrTeam
        private SelectStatAgrTeam selectStatAgrTeam = new SelectStatAgrTeam();
        /// <summary>
        /// Keyed by filter, so cache hits depend on how SqlFilterStatAgrTeam implements Equals and
        /// GetHashCode.
        /// </summary>
        private Dictionary<SqlFilterStatAgrTeam, InfoStatAgrTeam> _StatAgrTeamDic = new Dictionary<SqlFilterStatAgrTeam, InfoStatAgrTeam>();        
        #endregion

        #region Constructeur
        /// <summary>
        /// The handlers are attached before any DoWork call so that completions reach this
        /// instance. GetManager and SelectStatAgrTeam replace their request objects and re-attach
        /// the handler each time.
        /// </summary>
        private ServerData()
        {
            selectFullTeam.Completed += new EventHandler<SelectFullTeamCompletedEventArgs>(ServerSelectFullTeamCompleted);
            selectManager.Completed += new EventHandler<SelectManagerCompletedEventArgs>(ServerSelectSqlManagerCompleted);
            selectTablePlayerType.Completed += new EventHandler<SelectTablePlayerTypeCompletedEventArgs>(SelectTablePlayerTypeCompleted);
            selectStatAgrTeam.Completed += new EventHandler<SelectStatAgrTeamCompletedEventArgs>(SelectStatAgrTeamCompleted);
            Init();
        }

        /// <summary>
        /// Builds new dictionaries rather than clearing the old ones, so holders for requests still
        /// in flight are dropped. Their results still enter the new cache, but their queued
        /// callbacks no longer run.
        /// </summary>
        private void Init()
        {
            _infoLoadedTeamDic = new Dictionary<ulong, InfoLoadedTeam>();
            _fullTeamDic = new Dictionary<ulong, FullTeam>();
            _infoLoadedManagerDic = new Dictionary<ulong, InfoLoadedManager>();
            _fullManagerDic = new Dictionary<ulong, SqlManager>();            
        }

        /// <summary>
        /// Resets the team, manager and statistic caches; the player type table survives.
        /// </summary>
        public void Invalidate()
        {
            Init();
            InvalidateStatAgrTeam();
        }
        #endregion

        #region Logique métier Team
        /// <summary>
        /// Answers first with a light team built from TeamCommon's shared team dictionary; the rest
        /// is handled in CallbackSendDefaultTeam.
        /// </summary>
        private void GetDefaultTeam(ulong idTeam, SelectFullTeamCompleted callback)
        {
            // Récupération de l'équipe par défaut, càd pas à partir du serveur
            TeamCommon.Instance.GetDictionary(new TeamCommon.CallbackComplete(CallbackSendDefaultTeam), new InfoDataTeam() { IdTeam = idTeam, Callback = callback });            
        }

        /// <summary>
        /// Calls the caller back at once with a FullTeam that holds only sqlTeam. For IdImageIcon
        /// above 1 it then queues the same callback for the full server result, so the callback
        /// runs twice: IdImageIcon 1 gives one call, IdImageIcon 3 gives a basic call and then a
        /// full one. An unknown id makes the indexer throw KeyNotFoundException.
        /// </summary>
        private void CallbackSendDefaultTeam(SqlDictionaryTeam dic, object param)
        {
            InfoDataTeam info = param as InfoDataTeam;
            FullTeam team = new FullTeam();
            team.sqlTeam = dic.Data[info.IdTeam];
            
            // Envoi vers le callback récupérant l'équipe
            info.Callback(team);

            // On jette la requête si c'est l'équipe par défaut (idimageicon = 1)
            if (team.sqlTeam.IdImageIcon > 1)
            {
                // Récupération sur le serveur le détail de l'équipe
                if (_infoLoadedTeamDic.ContainsKey(info.IdTeam) && _infoLoadedTeamDic[info.IdTeam].IsCurrentlyLoading)
                {
                    // A request for this team is already out, so the callback only waits for it.
                    _infoLoadedTeamDic[info.IdTeam].CallBackList.Add(info.Callback);
                }
                else
                {
                    // Replaces any finished holder, so a team removed by InvalidateTeam is
                    // requested again.
                    _infoLoadedTeamDic[info.IdTeam] = new InfoLoadedTeam(info.Callback);
                    GetTeam(info.IdTeam);
                }
            }
        }

        private SelectFullTeam selectFullTeam = new SelectFullTeam();

        public delegate void SelectFullTeamCompleted(FullTeam team);
        /// <summary>
        /// A cached team is returned synchronously; otherwise the default-team path in
        /// GetDefaultTeam is taken.
        /// </summary>
        public void SelectFullTeam(ulong idTeam, SelectFullTeamCompleted callBack)
        {
            if (_fullTeamDic.ContainsKey(idTeam))
            {
                callBack(_fullTeamDic[idTeam]);
            }
            else
            {
                GetDefaultTeam(idTeam, callBack);                
            }
        }

        /// <summary>
        /// Removes only the cached full team; the next SelectFullTeam goes back through the
        /// default-team path and a new server request.
        /// </summary>
        public void InvalidateTeam(ulong idTeam)
        {
            if (_fullTeamDic.ContainsKey(idTeam))
                _fullTeamDic.Remove(idTeam);
        }

        private void GetTeam(ulong idTeam)
        {
            // Uses the world id read at the moment of the request.
            selectFullTeam.DoWork(new SqlManagerUserState(this, idTeam), idTeam, Identifier.Instance.IdWorld);
        }

        /// <summary>
        /// Ignores completions whose user state was not created by this instance. A successful
        /// status caches the team and resolves its holder by the returned team's id. A failed
        /// status or a communication error removes the holder by the requested id and shows a
        /// message, so the queued callbacks keep only the basic team they already received, and the
        /// next request retries.
        /// </summary>
        private void ServerSelectFullTeamCompleted(object sender, SelectFullTeamCompletedEventArgs e)
        {
            if ((e.UserState as SqlManagerUserState).Caller == this)
            {
                // Get team
                if (e.Error == null)
                {
                    FullTeam team = e.Result;
                    if (team.statusInfo.Status)
                    {
                        _fullTeamDic[e.Result.sqlTeam.Id] = team;
                        InfoLoadedTeam info;
                        if (_infoLoadedTeamDic.TryGetValue(e.Result.sqlTeam.Id, out info))
                            info.SetResult(team);
                    }
                    else
                    {
                        _infoLoadedTeamDic.Remove((e.UserState as SqlManagerUserState).IdTeam);
                        // On affiche un message d'erreur
                        FootUsPage.CurrentPage.ShowMessageBox(team.statusInfo.Message, true);
                    }
                }
                else
                {
                    _infoLoadedTeamDic.Remove((e.UserState as SqlManagerUserState).IdTeam);
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
            }
        }
        
        /// <summary>
        /// Keeps a team that is already cached rather than overwriting it.
        /// </summary>
        public void AddTeam(FullTeam team)
        {
            if (!_fullTeamDic.ContainsKey(team.sqlTeam.Id))
                _fullTeamDic.Add(team.sqlTeam.Id, team);
        }

        #endregion

        #region Logique métier Manager
        SelectManager selectManager = new SelectManager();
        public delegate void SelectManagerCompleted(SqlManager manager);
        /// <summary>
        /// Handles three cases: a cached manager gets a synchronous callback, a pending request
        /// gets the callback queued, and otherwise a holder is created and the request is sent.
        /// </summary>
        public void SelectSqlManager(ulong idTeam, SelectManagerCompleted callBack)
        {
            if (_fullManagerDic.ContainsKey(idTeam))
            {
                callBack(_fullManagerDic[idTeam]);
            }
            else
            {
                if (_infoLoadedManagerDic.ContainsKey(idTeam))
                {
                    _infoLoadedManagerDic[idTeam].CallBackList.Add(callBack);
                }
                else
                {
                    _infoLoadedManagerDic.Add(idTeam, new InfoLoadedManager(callBack));
                    GetManager(idTeam);
                }
            }
        }

        /// <summary>
        /// Shows the loading indicator, which ServerSelectSqlManagerCompleted stops for each
        /// completion that passes the Caller check, on success or error. A new SelectManager with
        /// its own handler is created for each request.
        /// </summary>
        private void GetManager(ulong idTeam)
        {
            LoadingManager.Instance.StartWaiting();
            selectManager = new SelectManager();
            selectManager.Completed += new EventHandler<SelectManagerCompletedEventArgs>(ServerSelectSqlManagerCompleted);
            selectManager.DoWork(new SqlFilterManager() { IdTeam = idTeam }, new SqlManagerUserState(this, idTeam), Identifier.Instance.IdWorld);
            
        }

        private void ServerSelectSqlManagerCompleted(object sender, SelectManagerCompletedEventArgs e)
        {
            if ((e.UserState as SqlManagerUserState).Caller == this)
            {
                if (e.Error == null)
                {
                    // Takes the first manager of the result; an empty result gives null, which is
                    // cached as well, so later calls for that team get null without a new request.
                    SqlManager manager = e.Result.Data.Values.FirstOrDefault();
                    _fullManagerDic[(e.UserState as SqlManagerUserState).IdTeam] = manager;
                    InfoLoadedManager info;
                    if (_infoLoadedManagerDic.TryGetValue((e.UserState as SqlManagerUserState).IdTeam, out info))
                        info.SetResult(manager);
                }
                else
                {
                    _infoLoadedManagerDic.Remove((e.UserState as SqlManagerUserState).IdTeam);
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                // On arrête le loading
                LoadingManager.Instance.StopWaiting();
            }
        }

        /// <summary>
        /// Keyed by the manager's IdTeam; an existing entry is kept.
        /// </summary>
        public void AddManager(SqlManager manager)
        {
            if (!_fullManagerDic.ContainsKey((ulong)manager.IdTeam.Value))
                _fullManagerDic.Add((ulong)manager.IdTeam.Value, manager);
        }
        #endregion

        #region Player Type
        public delegate void PlayerTypeCompleted(SqlDictionaryPlayerType playerTypeTable);
        /// <summary>
        /// Synchronous when the table is loaded; otherwise the callback is queued behind a single
        /// shared request.
        /// </summary>
        public void SelectPlayerTypeTable(PlayerTypeCompleted callBack)
        {
            if (_playerTypeTable != null)
            {
                callBack(_playerTypeTable);
            }
            else
            {
                GetPlayerTypeTable(callBack);
            }
        }

        private void GetPlayerTypeTable(PlayerTypeCompleted callBack)
        {
            if (_PlayerTypeCallbackList == null)
            {
                _PlayerTypeCallbackList = new List<PlayerTypeCompleted>();
                // Passes this as user state so that SelectTablePlayerTypeCompleted can recognise
                // its own answer.
                selectTablePlayerType.DoWork(this, Identifier.Instance.IdWorld);
            }
            _PlayerTypeCallbackList.Add(callBack);
        }

        /// <summary>
        /// Keeps the first table received, runs each queued callback with the stored table and
        /// empties the list. On error the callbacks still run, and the list is then set to null so
        /// the next call sends a new request.
        /// </summary>
        private void SelectTablePlayerTypeCompleted(object sender, SelectTablePlayerTypeCompletedEventArgs e)
        {
            // En fonction du caller
            if (e.UserState == this)
            {
                if (_playerTypeTable == null)
                    _playerTypeTable = e.Result;
                if (_PlayerTypeCallbackList != null)
                {
                    foreach (PlayerTypeCompleted cb in _PlayerTypeCallbackList)
                    {
                        cb(_playerTypeTable);
                    }
                    _PlayerTypeCallbackList.Clear();
                }
                if (e.Error != null)
                    _PlayerTypeCallbackList = null;
            }
        }
        #endregion

        #region Stat
        public delegate void SelectSqlStatAgrTeamCompleted(SqlDictionaryStatAgrTeam statAgrTeamDic);
        /// <summary>
        /// On a cache hit it queues the callback while loading, or else answers synchronously with
        /// the stored dictionary. On a miss it adds a loading holder and sends the request with the
        /// filter as user state.
        /// </summary>
        public void SelectStatAgrTeam(SqlFilterStatAgrTeam filter, SelectSqlStatAgrTeamCompleted callback)
        {
            if (_StatAgrTeamDic.ContainsKey(filter))
            {
                if (_StatAgrTeamDic[filter].IsCurrentlyLoading)
                {
                    _StatAgrTeamDic[filter].CallBackList.Add(callback);
                }
                else
                {
                    callback(_StatAgrTeamDic[filter].Dic);
                }
            }
            else
            {
                _StatAgrTeamDic.Add(filter, new InfoStatAgrTeam(callback));
                selectStatAgrTeam = new SelectStatAgrTeam();
                selectStatAgrTeam.Completed += new EventHandler<SelectStatAgrTeamCompletedEventArgs>(SelectStatAgrTeamCompleted);
                // With IdWorld 0 no request is sent and the holder stays loading, so callbacks for
                // this filter keep queuing until InvalidateStatAgrTeam clears it.
                if (Identifier.Instance.IdWorld != 0)
                {
                    selectStatAgrTeam.DoWork(filter, filter, Identifier.Instance.IdWorld);
                }
            }
        }

        /// <summary>
        /// Drops stored and pending statistics alike; callbacks that were still queued are never
        /// called.
        /// </summary>
        public void InvalidateStatAgrTeam()
        {
            _StatAgrTeamDic.Clear();
        }

        /// <summary>
        /// A result that arrives after its filter's entry was cleared is dropped. On error the
        /// entry is removed without calling its queued callbacks, so the next request for that
        /// filter is sent again.
        /// </summary>
        private void SelectStatAgrTeamCompleted(object sender, SelectStatAgrTeamCompletedEventArgs e)
        {
            if (e.UserState is SqlFilterStatAgrTeam)
            {
                SqlFilterStatAgrTeam filter = e.UserState as SqlFilterStatAgrTeam;
                InfoStatAgrTeam info;
                if (_StatAgrTeamDic.TryGetValue(filter, out info))
                {
                    if (e.Error == null)
                        info.SetResult(e.Result);
                    else
                        _StatAgrTeamDic.Remove(filter);
                }
            }
        }

        /// <summary>
        /// Stores a one-stat dictionary as the result for filter, replacing any stored result. It
        /// goes through SetResult, so team names are bound and any queued callbacks fire.
        /// </summary>
        public void AddStatInCache(SqlFilterStatAgrTeam filter, SqlStatAgrTeam stat)
        {
            SqlDictionaryStatAgrTeam dic = new SqlDictionaryStatAgrTeam();
            dic.Data = new Dictionary<ulong, SqlStatAgrTeam>();
            dic.Data.Add(stat.Id, stat);

            if (!_StatAgrTeamDic.ContainsKey(filter))
                _StatAgrTeamDic.Add(filter, new InfoStatAgrTeam(null));
            _StatAgrTeamDic[filter].SetResult(dic);   
        }
        #endregion
        
        #region Accesseurs
        /// <summary>
        /// Null until the first load through SelectPlayerTypeTable completes.
        /// </summary>
        public SqlDictionaryPlayerType PlayerTypeTable
        {
            get { return _playerTypeTable; }
        }
        #endregion

        #region Singleton
        private static ServerData _instance;

        /// <summary>
        /// Created on first access; the constructor attaches the handlers and builds the caches.
        /// </summary>
        public static ServerData Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ServerData();
                }
                return _instance;
            }
        }
        #endregion
    }
}
