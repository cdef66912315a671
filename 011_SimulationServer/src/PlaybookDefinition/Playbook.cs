/*
 * Loads games, formations, formation items, per-game player actions and playbook actions from SQL
 * into memory, then builds a game's players on request. Init must run first: it fills Games and
 * the id map from a joined game query and caches the other tables. InitOneGame filters the cached
 * formation items by the game's formation id and the actions by game id, groups actions by
 * formation item, and rebuilds the game's player list. The GetGame and GetGames lookups read only
 * what Init loaded.
 */
using System.Collections.Generic;
using System.Linq;
using SimulationServer.ServerConfig;
using Server.Sql.Table;
using System.Windows.Media.Media3D;
using SimulationServer.Structs;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;
using Server.Sql.FullObject;
using SimulationServer.Sql;

namespace SimulationServer.PlaybookDefinition
{
    public class Playbook
    {
        /// <summary>
        /// Maps game id to the same Game objects held in Games, for constant-time lookup.
        /// </summary>
        private Dictionary<int, Game> _dicGame;
        private SqlDictionaryFormation _dicFormation;
        private SqlDictionary<SqlFormationItem> _dicFormationItem;
        private SqlDictionary<SqlGamePlayerAction> _dicGamePlayerAction;

        public List<Game> Games { get; private set; }
        public Dictionary<ulong, SqlPlaybookAction> PlaybookActionDic { get; private set; }

        public Playbook()
        {
            Games = new List<Game>();
        }

        public void Init(SqlHandler sqlHandler)
        {
            SqlJoinGame oSqlJoinGameRead = new SqlJoinGame();

            SqlDictionaryFullGame oSqlDictionnaryFullGame = SqlQuery.Select<SqlDictionaryFullGame>(oSqlJoinGameRead, sqlHandler);
            PlaybookActionDic = SqlQuery.Select<SqlDictionary<SqlPlaybookAction>>(new SqlTablePlaybookAction(), sqlHandler).Data;

            _dicGame = new Dictionary<int, Game>();
            _dicFormation = new SqlDictionaryFormation();
            _dicFormationItem = new SqlDictionary<SqlFormationItem>();
            _dicGamePlayerAction = new SqlDictionary<SqlGamePlayerAction>();

            Game newGame;
            // Each joined row becomes one Game; the ids and enum values are narrowed from the SQL
            // types by casts.
            foreach (SqlFullGame sqlGameLocal in oSqlDictionnaryFullGame.DataList)
            {
                newGame = new Game((int)sqlGameLocal.Id, sqlGameLocal.Name, (int)sqlGameLocal.IdFormation);
                newGame.FormationType = (TypeGame)(int)sqlGameLocal.IdGameType;
                newGame.FormationGroup = (TypeGameGroup)(int)sqlGameLocal.IdGameTypeGroup;
                Games.Add(newGame);
                // Add throws on a duplicate id, so two rows with the same game id abort Init.
                _dicGame.Add(newGame.ID, newGame);
            }

            _dicFormation = SqlQuery.Select<SqlTableFormation, SqlDictionaryFormation>(new SqlFilter(), sqlHandler);
            // These two selects use ServerConfiguration.ConnectionParameters rather than the
            // handler passed to Init.
            _dicFormationItem = SqlQuery.Select<SqlDictionary<SqlFormationItem>>(new SqlTableFormationItem(), new SqlFilter(), ServerConfiguration.ConnectionParameters);
            _dicGamePlayerAction = SqlQuery.Select<SqlDictionary<SqlGamePlayerAction>>(new SqlTableGamePlayerAction(), new SqlFilter(), ServerConfiguration.ConnectionParameters);
        }

        public Game GetGame(int id)
        {
            // Throws KeyNotFoundException for an unknown id, or NullReferenceException if Init has
            // not run.
            return _dicGame[id];
        }
        public SqlFormation GetFormation(int id)
        {
            // The int id is cast to ulong because the formation dictionary is keyed by ulong.
            return _dicFormation.Data[(ulong)id];
        }

        public void InitOneGame(Game game)
        {
            List<SqlFormationItem> oFormationItems = _dicFormationItem.Data.Values.Where(item => item.IdFormation == game.FormationID).ToList();
            List<SqlGamePlayerAction> oGamePlayerActions = _dicGamePlayerAction.Data.Values.Where(item => item.IdGame == game.ID).ToList();

            // With no actions or no formation items, the method returns before the clear below, so
            // the game's existing players stay as they were.
            if (oGamePlayerActions.Count == 0 || oFormationItems.Count == 0)
                return;

            Dictionary<int, List<PlayerAction>> oActionDic = new Dictionary<int, List<PlayerAction>>();
            PlayerAction action;
            foreach (SqlGamePlayerAction oSqlGamePlayerAction in oGamePlayerActions)
            {
                if (!oActionDic.ContainsKey(oSqlGamePlayerAction.IdFormationItem))
                    oActionDic.Add(oSqlGamePlayerAction.IdFormationItem, new List<PlayerAction>());

                // Throws if an action refers to a playbook action id that was not loaded.
                action = new PlayerAction(PlaybookActionDic[(ulong)oSqlGamePlayerAction.IdPlaybookActions], oSqlGamePlayerAction, oFormationItems);
                oActionDic[oSqlGamePlayerAction.IdFormationItem].Add(action);
            }

            // Clearing first makes repeated calls rebuild the player list instead of appending
            // duplicates.
            game.GamePlayers.Clear();
            GamePlayer gamePlayer;
            foreach (SqlFormationItem formationItem in oFormationItems)
            {
                gamePlayer = new GamePlayer();
                // Formation items are 2D, so Z is fixed at 0.
                gamePlayer.Position = new Point3D(formationItem.X, formationItem.Y, 0);
                gamePlayer.PlayerJob = new PlayerJob(formationItem.PlayerType, formationItem.Number, (int)formationItem.Id);

                // Players without actions get an empty list, so PlayerActions is never null after
                // this.
                if (oActionDic.ContainsKey((int)formationItem.Id))
                    gamePlayer.PlayerActions = oActionDic[(int)formationItem.Id];
                else
                    gamePlayer.PlayerActions = new List<PlayerAction>();

                game.GamePlayers.Add(gamePlayer);
            }
        }

        public void Release()
        {
        }

        public Game GetGame(string name)
        {
            // Linear, case-sensitive search returning the first match, or null if none matches.
            foreach(Game game in Games)
                if (game.Name == name)
                    return game;
            
            return null;
        }

        public List<Game> GetGames(TypeGameGroup group)
        {
            // Always returns a new list, empty when no game has the group.
            List<Game> games =  new List<Game>();

            foreach (Game game in Games)
                if (game.FormationGroup == group)
                    games.Add(game);

            return games;
        }

    }
}
