/*
 * Caches, per team id, a player-join dictionary that SelectPlayerJoinLight loads asynchronously,
 * and keeps each result valid for five minutes. Callers use GetDictionary with a callback. Fresh
 * data comes back at once. Stale data also comes back at once while a reload starts. With no data,
 * the callback is queued until the load finishes. One completion handler matches each result to
 * its team by the first returned player's team id, then runs that team's queued callbacks. A
 * counter pairs each StartWaiting on the loading manager with one StopWaiting.
 */
using System;
using System.Collections.Generic;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Join;

namespace Client.DataView
{
    public class PlayerCommon
    {
        /// <summary>
        /// Receives the dictionary and the caller's data object, which is passed back unchanged.
        /// </summary>
        public delegate void CallbackComplete(SqlDictionaryPlayerJoin dic, object data);

        class CallbackData
        {
            public CallbackComplete CallbackComplete;
            public object Data;

            public CallbackData(CallbackComplete callbackComplete, object data)
            {
                CallbackComplete = callbackComplete;
                Data = data;
            }
        }

        /// <summary>
        /// Per-team cache entry: the loaded dictionary, its expiry, whether a request is in flight,
        /// and the callbacks waiting for a first result.
        /// </summary>
        class InfoLoaded
        {
            /// <summary>
            /// While true, GetDictionary starts no second request for this team.
            /// </summary>
            public bool Loading;
            public Server.Sql.Object.SqlDictionaryPlayerJoin SqlDictionaryPlayerJoin;
            /// <summary>
            /// Filled only while the entry holds no dictionary. Once there is one, even a stale
            /// one, callers are answered directly.
            /// </summary>
            public List<CallbackData> ListCallback;

            private DateTime _dateEnd;

            public InfoLoaded()
            {
                Loading = false;
                SqlDictionaryPlayerJoin = null;
                ListCallback = new List<CallbackData>();
                ResetValid();
            }

            public bool IsValid()
            {
                return DateTime.Now < _dateEnd;
            }

            public void ResetValid()
            {
                // For example, a reset at minute t keeps the entry valid until minute t+5.
                _dateEnd = DateTime.Now.AddMinutes(_DURATION_UPDATE);
            }

            /// <summary>
            /// Clearing the dictionary as well as the expiry makes the next GetDictionary queue its
            /// callback and show waiting, instead of handing back old data.
            /// </summary>
            public void ForceInvalidate()
            {
                SqlDictionaryPlayerJoin = null;
                _dateEnd = DateTime.Now;
            }
        }

        const int _DURATION_UPDATE = 5;

        private static PlayerCommon _instance = null;
        public static PlayerCommon Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayerCommon();
                }
                return _instance;
            }

            // The assigned value is ignored. Any assignment drops the instance, so the next get
            // builds a new one with an empty cache.
            set
            {
                _instance = null;
            }
        }

        DataBaseLite.SelectPlayerJoinLight selectPlayerJoinLight = new DataBaseLite.SelectPlayerJoinLight();
        /// <summary>
        /// Number of StartWaiting calls not yet matched by StopWaiting.
        /// </summary>
        int _waitingCount = 0;
        Dictionary<ulong, InfoLoaded> _dicLoaded;

        private PlayerCommon()
        {
            Init();
        }

        public void Invalidate()
        {
            Init();
        }

        /// <summary>
        /// Replaces the whole cache, so every team's data, Loading flag and queued callbacks are
        /// discarded.
        /// </summary>
        public void Init()
        {
            _dicLoaded = new Dictionary<ulong, InfoLoaded>();
        }

        public void ForceInvalidate(ulong idTeam)
        {
            if (_dicLoaded.ContainsKey(idTeam))
            {
                _dicLoaded[idTeam].ForceInvalidate();
            }
        }

        public void GetDictionary(CallbackComplete callbackComplete, ulong idTeam, uint? world = null)
        {
            GetDictionary(callbackComplete, null, idTeam, world);
        }

        public void GetDictionary(CallbackComplete callbackComplete, object data, ulong idTeam, uint? world = null)
        {
            if (!_dicLoaded.ContainsKey(idTeam))
            {
                _dicLoaded.Add(idTeam, new InfoLoaded());
            }

            // Three cases: no data (queue and load), stale data (answer now and reload), fresh
            // data (answer now, in the else branch).
            if (_dicLoaded[idTeam].SqlDictionaryPlayerJoin == null || !_dicLoaded[idTeam].IsValid())
            {
                if (_dicLoaded[idTeam].SqlDictionaryPlayerJoin == null)
                {
                    _dicLoaded[idTeam].ListCallback.Add(new CallbackData(callbackComplete, data));
                }
                else
                {
                    // The caller gets the stale copy right away. The reload started below
                    // refreshes it only for later callers.
                    callbackComplete(_dicLoaded[idTeam].SqlDictionaryPlayerJoin, data);
                }

                if (!_dicLoaded[idTeam].Loading)
                {
                    _dicLoaded[idTeam].Loading = true;

                    // Each load uses a new loader with its own Completed subscription.
                    selectPlayerJoinLight = new SelectPlayerJoinLight();
                    selectPlayerJoinLight.Completed += SelectPlayerJoinLightCompleted;
                    // The waiting indicator is shown only when the caller has nothing to display
                    // yet.
                    if (_dicLoaded[idTeam].SqlDictionaryPlayerJoin == null)
                    {
                        _waitingCount++;
                        LoadingManager.Instance.StartWaiting();
                    }

                    // The identified world wins. The world argument is used only when that id is
                    // 0.
                    if (Identifier.Instance.IdWorld != 0)
                    {
                        selectPlayerJoinLight.DoWork(new SqlFilterPlayerJoin() { IdWorld = Identifier.Instance.IdWorld, IdTeam = idTeam }, this, Identifier.Instance.IdWorld);    
                    }
                    else
                    if(world.HasValue)
                    {
                        selectPlayerJoinLight.DoWork(new SqlFilterPlayerJoin() { IdWorld = world, IdTeam = idTeam }, this, world.Value);
                    }
                    
                }
            }
            else
            {
                callbackComplete(_dicLoaded[idTeam].SqlDictionaryPlayerJoin, data);
            }
        }

        private void SelectPlayerJoinLightCompleted(object sender, SelectPlayerJoinLightCompletedEventArgs e)
        {
            bool stop = false;
            // Results whose user state is not this instance are ignored, including the waiting
            // count below.
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        ulong idTeam = 0;
                        // The team is taken from the first player in the result. An empty result
                        // leaves idTeam at 0, so it counts as a failure.
                        foreach (SqlPlayer sqlPlayer in e.Result.Data.Values)
                        {
                            idTeam = sqlPlayer.IdTeam.Value;
                            break;
                        }

                        if (idTeam != 0)
                        {
                            _dicLoaded[idTeam].SqlDictionaryPlayerJoin = e.Result;
                            _dicLoaded[idTeam].Loading = false;
                            _dicLoaded[idTeam].ResetValid();

                            foreach (CallbackData callbackData in _dicLoaded[idTeam].ListCallback)
                            {
                                callbackData.CallbackComplete(_dicLoaded[idTeam].SqlDictionaryPlayerJoin, callbackData.Data);
                            }

                            _dicLoaded[idTeam].ListCallback.Clear();
                            stop = true;
                        }
                    }
                    else
                    {
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                // Only loads that raised the counter in GetDictionary lower it. Reloads of stale
                // data never called StartWaiting.
                if (_waitingCount > 0)
                {
                    _waitingCount--;
                    LoadingManager.Instance.StopWaiting();
                }
            }

            // On any failure, Loading is reset and queued callbacks are dropped for every team,
            // not only the requested one. Those callbacks are never invoked, and the next
            // GetDictionary starts a new load.
            if (!stop)
            {
                foreach (InfoLoaded infoLoaded in _dicLoaded.Values)
                {
                    infoLoaded.Loading = false;
                    infoLoaded.ListCallback.Clear();
                }
            }
        }

    }

}
