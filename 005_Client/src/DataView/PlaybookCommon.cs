/*
 * Caches per-group play dictionaries fetched from the server and hands them to callers through
 * callbacks. Each getter either answers at once from the cache, or queues the callback and, if no
 * load of that kind is running, starts one asynchronous select tagged with this instance as user
 * state. The completion handler uses the group recorded when the load began to pick the cache key
 * and queue, stores a successful result, invokes that group's queued callbacks, then clears the
 * queue, resets the in-flight group to Undefined and stops the loading indicator. Full-game and
 * game-type-info loads keep separate caches, queues and in-flight fields, so one of each can run
 * at the same time.
 */
namespace Client.DataView
{
    using Client.Utils;
    using DataBaseLite;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using System;
    using System.Collections.Generic;

    public class PlaybookCommon
    {
        /// <summary>
        /// Callbacks waiting per group while that group is uncached; a group's list is emptied
        /// after every answer for it, success or not.
        /// </summary>
        private Dictionary<TypeGameGroup, List<CallbackFullGame>> _listCallbackFullGame;
        private Dictionary<TypeGameGroup, List<CallbackInfoGameType>> _listCallbackInfoGameType;
        private static PlaybookCommon _instance;
        /// <summary>
        /// Filled only when the server reports success and never emptied, so once a group is here
        /// every later request for it is answered synchronously.
        /// </summary>
        private Dictionary<TypeGameGroup, SqlDictionaryFullGame> _sqlDicFullGame;
        private Dictionary<TypeGameGroup, SqlDictionaryInfoGameType> _sqlDicInfoGameType;
        /// <summary>
        /// Group whose full-game load is in flight, or Undefined when idle. When the answer arrives, it
        /// selects both the cache key and the callback queue.
        /// </summary>
        private TypeGameGroup _typeGameGroupFullgame;
        /// <summary>
        /// Same role as _typeGameGroupFullgame, but for game-type-info loads.
        /// </summary>
        private TypeGameGroup _typeGameGroupInfoGameType;

        /// <summary>
        /// Private so the only instance is the one created by Instance.
        /// </summary>
        private PlaybookCommon()
        {
            this._listCallbackFullGame = new Dictionary<TypeGameGroup, List<CallbackFullGame>>();
            // Only OFFENSIVE and DEFENSIVE get queues, so asking for any other uncached group throws
            // KeyNotFoundException.
            this._listCallbackFullGame.Add(TypeGameGroup.OFFENSIVE, new List<CallbackFullGame>());
            this._listCallbackFullGame.Add(TypeGameGroup.DEFENSIVE, new List<CallbackFullGame>());
            this._listCallbackInfoGameType = new Dictionary<TypeGameGroup, List<CallbackInfoGameType>>();
            this._listCallbackInfoGameType.Add(TypeGameGroup.OFFENSIVE, new List<CallbackInfoGameType>());
            this._listCallbackInfoGameType.Add(TypeGameGroup.DEFENSIVE, new List<CallbackInfoGameType>());
            this._sqlDicInfoGameType = new Dictionary<TypeGameGroup, SqlDictionaryInfoGameType>();
            this._sqlDicFullGame = new Dictionary<TypeGameGroup, SqlDictionaryFullGame>();
            this._typeGameGroupInfoGameType = TypeGameGroup.Undefined;
            this._typeGameGroupFullgame = TypeGameGroup.Undefined;
        }

        public void GetDictionaryFullGame(CallbackFullGame callbackFullGame, TypeGameGroup typeGameGroup)
        {
            if (!this._sqlDicFullGame.ContainsKey(typeGameGroup))
            {
                this._listCallbackFullGame[typeGameGroup].Add(callbackFullGame);
                // A request for another group while a load is running only queues its callback.
                // Its own load starts on a later call, once this field is back to Undefined.
                if (this._typeGameGroupFullgame == TypeGameGroup.Undefined)
                {
                    this._typeGameGroupFullgame = typeGameGroup;
                    SelectFullGame game = new SelectFullGame();
                    game.Completed += new EventHandler<SelectFullGameCompletedEventArgs>(this.SelectFullGameCompleted);
                    LoadingManager.Instance.StartWaiting();
                    // The group enum value, cast to ulong, is the filter's group id; passing this
                    // as user state lets the completion handler ignore answers meant for other
                    // listeners.
                    game.DoWork(new SqlFilterFullGame { IdGameTypeGroup = new ulong?((ulong) typeGameGroup) }, this, (ulong) Identifier.Instance.IdWorld);
                }
            }
            else
            {
                // A cache hit calls back before this method returns, so callers must not assume
                // the callback runs later.
                callbackFullGame(this._sqlDicFullGame[typeGameGroup]);
            }
        }

        public void GetDictionaryInfoGameType(CallbackInfoGameType callbackInfoGameType, TypeGameGroup typeGameGroup)
        {
            if (!this._sqlDicInfoGameType.ContainsKey(typeGameGroup))
            {
                this._listCallbackInfoGameType[typeGameGroup].Add(callbackInfoGameType);
                // Same gating as the full-game load: at most one info load is in flight, and other
                // groups only queue.
                if (this._typeGameGroupInfoGameType == TypeGameGroup.Undefined)
                {
                    this._typeGameGroupInfoGameType = typeGameGroup;
                    SelectInfoGameType type = new SelectInfoGameType();
                    type.Completed += new EventHandler<SelectInfoGameTypeCompletedEventArgs>(this.SelectInfoGameTypeCompleted);
                    LoadingManager.Instance.StartWaiting();
                    // Unlike the full-game filter, the group value goes into Id rather than a
                    // group-specific field.
                    type.DoWork(new SqlFilter { Id = new ulong?((ulong) typeGameGroup) }, this, (ulong) Identifier.Instance.IdWorld);
                }
            }
            else
            {
                callbackInfoGameType(this._sqlDicInfoGameType[typeGameGroup]);
            }
        }

        private void SelectFullGameCompleted(object sender, SelectFullGameCompletedEventArgs e)
        {
            // Answers not tagged with this instance leave every field untouched, including the
            // in-flight group and the loading indicator.
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        this._sqlDicFullGame.Add(this._typeGameGroupFullgame, e.Result);
                        foreach (CallbackFullGame game in this._listCallbackFullGame[this._typeGameGroupFullgame])
                        {
                            game(e.Result);
                        }
                    }
                    else
                    {
                        // On a failed status the message is shown and the queued callbacks are
                        // dropped without being called; the cache stays empty, so the next request
                        // for the group starts a fresh load.
                        FootUsPage.CurrentPage.ShowMessageBox(e.Result.StatusInfoValue.Message, true);
                    }
                }
                else
                {
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                }
                // This reset runs on success, on status failure and on communication error alike,
                // and the StopWaiting call balances the StartWaiting made when the load began.
                this._listCallbackFullGame[this._typeGameGroupFullgame].Clear();
                this._typeGameGroupFullgame = TypeGameGroup.Undefined;
                LoadingManager.Instance.StopWaiting();
            }
        }

        private void SelectInfoGameTypeCompleted(object sender, SelectInfoGameTypeCompletedEventArgs e)
        {
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    if (e.Result.StatusInfoValue.Status)
                    {
                        // Keyed by the recorded group, not by anything in the result, so the
                        // in-flight field must still hold the requesting group here.
                        this._sqlDicInfoGameType.Add(this._typeGameGroupInfoGameType, e.Result);
                        foreach (CallbackInfoGameType type in this._listCallbackInfoGameType[this._typeGameGroupInfoGameType])
                        {
                            type(e.Result);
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
                // Clearing before resetting the field matters: once it is Undefined the queue for
                // the finished group can no longer be found.
                this._listCallbackInfoGameType[this._typeGameGroupInfoGameType].Clear();
                this._typeGameGroupInfoGameType = TypeGameGroup.Undefined;
                LoadingManager.Instance.StopWaiting();
            }
        }

        public static PlaybookCommon Instance
        {
            get
            {
                // Created on first access and reused afterwards, so the caches last for the rest
                // of the session.
                if (_instance == null)
                {
                    _instance = new PlaybookCommon();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Receives either the cached dictionary or the freshly loaded result; both are the same
        /// object once cached.
        /// </summary>
        public delegate void CallbackFullGame(SqlDictionaryFullGame dicFullGame);

        public delegate void CallbackInfoGameType(SqlDictionaryInfoGameType dicInfoGameType);
    }
}
