/*
 * Holds scored players grouped by position in a main and a development dictionary and answers
 * ranking queries on them. Every constructor hands empty dictionaries to
 * Average.GetPlayersAverage, which fills one list per position from QB to P. The overloads taking
 * roster properties enable the development split, while the others leave the development
 * dictionary null. Query methods sort on each call and return new lists or single entries, while
 * the remove and add methods change the stored lists in place.
 */
namespace Tool.Player
{
    using System.Collections.Generic;
    using System.Linq;

    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Table;
    using Server.Sql.Object;
    using Server.Sql.Join;

    #region Class PlayersAverage
    public class PlayersAverage
    {
        /// <summary>
        /// Main lists per position; after construction every position from QB to P has a key, which
        /// the loops over that span rely on.
        /// </summary>
        private Dictionary<Player_Type, List<PlayerAverage>> _playerAverageDic;
        /// <summary>
        /// Development lists per position, or null when the instance was built without roster
        /// properties.
        /// </summary>
        private Dictionary<Player_Type, List<PlayerAverage>> _playerDevAverageDic;

        #region Recuperation des joueurs triés par average
        /// <summary>
        /// Returns a new sorted list, so changes to it do not reach the stored one; null when the
        /// position has no key.
        /// </summary>
        public List<PlayerAverage> GetPlayers(Player_Type type)
        {
            if (_playerAverageDic.ContainsKey(type) == false)
            {
                return null;
            }
            return _playerAverageDic[type].OrderByDescending(pa => pa.average).ToList();
        }
        /// <summary>
        /// Needs an instance built with roster properties; on one built without,
        /// _playerDevAverageDic is null and this call throws NullReferenceException.
        /// </summary>
        public List<PlayerAverage> GetDevPlayers(Player_Type type)
        {
            if (_playerDevAverageDic.ContainsKey(type) == false)
            {
                return null;
            }
            return _playerDevAverageDic[type].OrderByDescending(pa => pa.average).ToList();
        }

        #endregion

        #region Recuperations des meilleurs et/ou pires joueurs
        /// <summary>
        /// Null for a missing or empty position; on equal averages the entry stored first wins, as
        /// OrderByDescending is stable.
        /// </summary>
        public PlayerAverage GetBestPlayer(Player_Type type)
        {
            if (_playerAverageDic.ContainsKey(type) == false || _playerAverageDic[type].Count == 0)
            {
                return null;
            }
            return _playerAverageDic[type].OrderByDescending(pa => pa.average).First();
        }
        /// <summary>
        /// Picks the highest salaryRatio, the most salary per score point; players without a
        /// contract hold -1 and so rank below any non-negative ratio.
        /// </summary>
        public PlayerAverage GetWorstAverageRatio(Player_Type type)
        {
            if (_playerAverageDic.ContainsKey(type) == false || _playerAverageDic[type].Count == 0)
            {
                return null;
            }
            return _playerAverageDic[type].OrderByDescending(pa => pa.salaryRatio).First();
        }

        /// <summary>
        /// Scans every position from QB to P; the strict comparison keeps the earlier position on a
        /// tie, and the result is null only when all main lists are empty.
        /// </summary>
        public PlayerAverage GetWorstAverageRatio()
        {
            PlayerAverage playerAverage = null;
            for (Player_Type type = Player_Type.QB; type <= Player_Type.P; ++type)
            {
                PlayerAverage tmp = _playerAverageDic[type].OrderByDescending(pa => pa.salaryRatio).FirstOrDefault();
                if (tmp != null && (playerAverage == null || playerAverage.salaryRatio < tmp.salaryRatio))
                {
                    playerAverage = tmp;
                }
            }
            return playerAverage;
        }

        /// <summary>
        /// Merges the main lists of all positions into one new list, highest salaryRatio first;
        /// development lists are not included.
        /// </summary>
        public List<PlayerAverage> GetWorstAverageRatios()
        {
            List<PlayerAverage> playerAverage = new List<PlayerAverage>();
            for (Player_Type type = Player_Type.QB; type <= Player_Type.P; ++type)
            {
                playerAverage.AddRange(_playerAverageDic[type]);
            }

            return playerAverage.OrderByDescending(pa => pa.salaryRatio).ToList();
        }
        #endregion

        /// <summary>
        /// Matches by Id and walks positions in order: a main-list hit removes that entry and ends
        /// the search, while a development-list hit is removed and the search goes on. Only the
        /// first match in each list is removed.
        /// </summary>
        public void RemovePlayer(ulong idPlayer)
        {
            for (Player_Type playerType = Player_Type.QB; playerType <= Player_Type.P; ++playerType)
            {
                List<PlayerAverage> tmpList = _playerAverageDic[playerType];
                int index = tmpList.FindIndex(pa => pa.sqlPlayer.Id == idPlayer);
                if (index != -1)
                {
                    _playerAverageDic[playerType].RemoveAt(index);
                    return;
                }
                if (_playerDevAverageDic != null)
                {
                    List<PlayerAverage> tmpList2 = _playerDevAverageDic[playerType];
                    index = tmpList2.FindIndex(pa => pa.sqlPlayer.Id == idPlayer);
                    if (index != -1)
                    {
                        _playerDevAverageDic[playerType].RemoveAt(index);
                    }
                }
            }
        }
        /// <summary>
        /// Matches with == rather than by Id, and looks only under the player's own IdPlayerType;
        /// the development list is checked only when the main dictionary has that key.
        /// </summary>
        public void RemovePlayer(SqlPlayer sqlPlayer)
        {
            int index;
            if (_playerAverageDic.ContainsKey(sqlPlayer.IdPlayerType.Value))
            {
                List<PlayerAverage> tmpList = _playerAverageDic[sqlPlayer.IdPlayerType.Value];
                index = tmpList.FindIndex(pa => pa.sqlPlayer == sqlPlayer);
                if (index != -1)
                {
                    _playerAverageDic[sqlPlayer.IdPlayerType.Value].RemoveAt(index);
                }
                if (_playerDevAverageDic != null)
                {
                    // Indexes without a key check, relying on the development dictionary holding
                    // every key the main one holds.
                    List<PlayerAverage> tmpList2 = _playerDevAverageDic[sqlPlayer.IdPlayerType.Value];
                    index = tmpList2.FindIndex(pa => pa.sqlPlayer == sqlPlayer);
                    if (index != -1)
                    {
                        _playerDevAverageDic[sqlPlayer.IdPlayerType.Value].RemoveAt(index);
                    }
                }
            }
        }
        /// <summary>
        /// Removes each player in turn through the overload that matches with ==; players not found
        /// are skipped.
        /// </summary>
        public void RemovePlayers<T>(List<T> sqlPlayers) where T : SqlPlayer
        {
            foreach (T tmp2 in sqlPlayers)
            {
                SqlPlayer sqlPlayer = (SqlPlayer)tmp2;
                RemovePlayer(sqlPlayer);
            }
        }

        /// <summary>
        /// Adds to the main dictionary only, creating the position's list when missing; the getters
        /// sort on each call, so their results do not depend on where the entry lands.
        /// </summary>
        public void AddPlayerAverage(PlayerAverage playerAverage)
        {
            if (_playerAverageDic.ContainsKey(playerAverage.sqlPlayer.IdPlayerType.Value) == false)
            {
                _playerAverageDic.Add(playerAverage.sqlPlayer.IdPlayerType.Value, new List<PlayerAverage>());
            }
            int index = _playerAverageDic[playerAverage.sqlPlayer.IdPlayerType.Value].FindIndex(pa => pa.average > playerAverage.average);
            if (index != -1)
            {
                _playerAverageDic[playerAverage.sqlPlayer.IdPlayerType.Value].Insert(index + 1, playerAverage);
            }
            else
            {
                _playerAverageDic[playerAverage.sqlPlayer.IdPlayerType.Value].Insert(0, playerAverage);
            }
        }

        #region Constructors
        /// <summary>
        /// The three roster overloads differ only in the list's element type; each fills both
        /// dictionaries and splits contracted players by salary.
        /// </summary>
        public PlayersAverage(List<SqlPlayer> sqlPlayerList, Dictionary<Player_Type, Average.RosterProperties> playerTypeAndRosterProperties)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            Average.GetPlayersAverage(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, playerTypeAndRosterProperties);
        }
        public PlayersAverage(List<SqlPlayerAllField> sqlPlayerList, Dictionary<Player_Type, Average.RosterProperties> playerTypeAndRosterProperties)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            Average.GetPlayersAverage(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, playerTypeAndRosterProperties);
        }
        public PlayersAverage(List<SqlPlayerJoin> sqlPlayerList, Dictionary<Player_Type, Average.RosterProperties> playerTypeAndRosterProperties)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            Average.GetPlayersAverage(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, playerTypeAndRosterProperties);
        }
        
        /// <summary>
        /// Without roster properties the development dictionary stays null, so every player goes to
        /// the main lists and GetDevPlayers cannot be used.
        /// </summary>
        public PlayersAverage(List<SqlPlayer> sqlPlayerList)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = null;
            Average.GetPlayersAverage<SqlPlayer>(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, null);
        }
        public PlayersAverage(List<SqlPlayerAllField> sqlPlayerList)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = null;
            Average.GetPlayersAverage<SqlPlayerAllField>(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, null);
        }
        public PlayersAverage(List<SqlPlayerJoin> sqlPlayerList)
        {
            _playerAverageDic = new Dictionary<Player_Type, List<PlayerAverage>>();
            _playerDevAverageDic = null;
            Average.GetPlayersAverage<SqlPlayerJoin>(_playerAverageDic, _playerDevAverageDic, sqlPlayerList, null);
        }
        #endregion
    }
    #endregion
}
