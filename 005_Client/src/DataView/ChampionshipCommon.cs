/*
 * Lazily created singleton that caches the world's championship dictionary and the distinct
 * seasons in it. Callers run UpdateDictionary with a callback, then read GetChampionshipDictionary
 * and ListSeason.
 */
using System;
using System.Collections.ObjectModel;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// The championship standings of the world, read through SelectChampionship: Init reads
    /// the seasons from the current one, UpdateDictionary reads them again after a day has run.
    /// </summary>
    public class ChampionshipCommon
    {
        /// <summary>
        /// Receives the call's error, which is null when the call itself did not fail.
        /// </summary>
        public delegate void UpdatedHandler(Exception error);

        private static ChampionshipCommon _instance;
        public static ChampionshipCommon Instance
        {
            get { return _instance ?? (_instance = new ChampionshipCommon()); }
        }

        /// <summary>
        /// Null until the first successful reply, then replaced as a whole by each later one.
        /// </summary>
        private SqlDictionaryChampionship _championships;

        public uint CurrentSeason { get; private set; }
        public ObservableCollection<uint> ListSeason { get; private set; }

        private ChampionshipCommon()
        {
            ListSeason = new ObservableCollection<uint>();
        }

        public void Init()
        {
            UpdateDictionary(null);
        }

        public SqlDictionaryChampionship GetChampionshipDictionary()
        {
            return _championships;
        }

        public void UpdateDictionary(UpdatedHandler updated)
        {
            // CurrentSeason is taken from Identifier when the request is sent, not when the reply
            // arrives.
            CurrentSeason = Identifier.Instance.Season;
            SelectChampionship selectChampionship = new SelectChampionship();
            selectChampionship.Completed += (sender, e) =>
            {
                // Replies whose user state is not this instance are ignored.
                if (e.UserState != this)
                    return;
                // A failed call or a false status keeps the previous dictionary and season list.
                if (e.Error == null && e.Result != null && e.Result.StatusInfoValue.Status)
                {
                    _championships = e.Result;
                    ListSeason.Clear();
                    // Seasons are kept once each in the order they are met; for example, rows of
                    // seasons 1, 1 and 2 give 1 and 2.
                    foreach (SqlChampionship championship in e.Result.Data.Values)
                        if (championship.Season.HasValue && !ListSeason.Contains(championship.Season.Value))
                            ListSeason.Add(championship.Season.Value);
                }
                // The callback runs whether or not the reply was taken.
                if (updated != null)
                    updated(e.Error);
            };
            selectChampionship.DoWork(new SqlFilterChampionship { IdWorld = Identifier.Instance.IdWorld }, this);
        }
    }
}
