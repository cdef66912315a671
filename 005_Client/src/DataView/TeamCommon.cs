using System;
using System.Collections.Generic;
using Client.Utils;
using DataBaseLite;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// The world's teams, loaded once through SelectTeam and kept like PlayerCommon keeps the
    /// rosters: callers that ask while the load runs are queued and answered when it ends;
    /// Invalidate drops the teams so the next request loads them again, as does a request made
    /// in another world than the one the teams were loaded for.
    /// </summary>
    public class TeamCommon
    {
        public delegate void CallbackComplete(SqlDictionaryTeam dic, object param);
        public delegate void CallbackTeam(SqlTeam team);

        private static TeamCommon _instance;
        public static TeamCommon Instance
        {
            get { return _instance ?? (_instance = new TeamCommon()); }
        }

        private SqlDictionaryTeam _teams;
        private uint _teamsWorld;
        private bool _loading;
        private readonly List<KeyValuePair<CallbackComplete, object>> _waiting = new List<KeyValuePair<CallbackComplete, object>>();

        public void Invalidate()
        {
            _teams = null;
        }

        public void GetDictionary(CallbackComplete callback)
        {
            GetDictionary(callback, (object)null);
        }

        /// <summary>
        /// Answers with the teams of one league only.
        /// </summary>
        public void GetDictionary(CallbackComplete callback, TypeLeague league)
        {
            GetDictionary((dic, param) =>
            {
                SqlDictionaryTeam inLeague = new SqlDictionaryTeam();
                inLeague.StatusInfoValue = dic.StatusInfoValue;
                foreach (SqlTeam team in dic.Data.Values)
                {
                    if (team.League.HasValue && Convert.ToInt32(team.League.Value) == Convert.ToInt32(league))
                        inLeague.Data.Add(team.Id, team);
                }
                callback(inLeague, param);
            }, (object)null);
        }

        public void GetDictionary(CallbackComplete callback, object param)
        {
            if (_teams != null && _teamsWorld == Identifier.Instance.IdWorld)
            {
                callback(_teams, param);
                return;
            }
            _waiting.Add(new KeyValuePair<CallbackComplete, object>(callback, param));
            if (_loading)
                return;
            _loading = true;
            LoadingManager.Instance.StartWaiting();
            _teamsWorld = Identifier.Instance.IdWorld;
            SelectTeam selectTeam = new SelectTeam();
            selectTeam.Completed += SelectTeamCompleted;
            selectTeam.DoWork(new SqlFilterTeam { IdWorld = _teamsWorld }, this);
        }

        /// <summary>
        /// Answers with one team, or null when the world has no such team.
        /// </summary>
        public void GetTeam(CallbackTeam callback, ulong idTeam)
        {
            GetDictionary((dic, param) =>
            {
                SqlTeam team;
                dic.Data.TryGetValue(idTeam, out team);
                callback(team);
            });
        }

        private void SelectTeamCompleted(object sender, SelectTeamCompletedEventArgs e)
        {
            _loading = false;
            LoadingManager.Instance.StopWaiting();
            if (!DBError.CheckDBResult(e, this) || !DBError.CheckDBResult(e.Result))
            {
                _waiting.Clear();
                return;
            }
            _teams = e.Result;
            List<KeyValuePair<CallbackComplete, object>> waiting = new List<KeyValuePair<CallbackComplete, object>>(_waiting);
            _waiting.Clear();
            foreach (KeyValuePair<CallbackComplete, object> caller in waiting)
                caller.Key(_teams, caller.Value);
        }
    }
}
