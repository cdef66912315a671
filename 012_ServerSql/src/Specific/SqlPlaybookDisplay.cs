/*
 * Builds a play diagram for one game and one formation from the database. SqlGetSilverGame loads
 * the formation's items and asks GetPlayerActionDbRouteActionDic, for each item, for its player
 * actions paired with their route steps. It then nests the results as SilverGame, SilverPlayer,
 * SilverAction and SilverRoute objects. Route steps come either from a route type id stored in an
 * action's Arg1 or from three fixed pairs of action id and route type, and they are mirrored on X
 * for the left side. Each SqlQuery.Select call with connection parameters opens and closes its own
 * connection, so one formation item can cost several round trips.
 */
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using System.Collections.Generic;
using System.Linq;

namespace Server.Sql.Specific
{
    public class SqlPlaybookDisplay
    {
        /// <summary>
        /// Maps each player action of the item to its route steps. A route-kind action with an
        /// empty Arg1 gets no entry. An action that matches no branch maps to an empty list.
        /// </summary>
        public Dictionary<GamePlayerActionDB, List<RouteAction>> GetPlayerActionDbRouteActionDic(int idGame, FormationItemDB formationItem, SqlConnectionParameters connectionParameters)
        {
            // These are pairs of playbook action id and the route type that action draws: action 1
            // uses route type 1, action 2 uses 36 and action 50 uses 188.
            int ROUTE_ACTION_STANDARD = 1;
            int ROUTE_TYPE_STANDARD = 1;
            int ROUTE_ACTION_BACK_FOUR = 2;
            int ROUTE_TYPE_BACK_FOUR = 36;
            int ROUTE_ACTION_WR_OUTSIDE_BACKFIELD = 50;
            int ROUTE_TYPE_WR_OUTSIDE_BACKFIELD = 188;
            
            var result = new Dictionary<GamePlayerActionDB, List<RouteAction>>();
            var gamePlayerActionDict = SqlQuery.Select<SqlSpecGamePlayerAction, SqlDictionaryGamePlayerAction>(
                new SqlFilterGamePlayerAction { IdGame = idGame, IdFormationItem = formationItem.ID },
                connectionParameters);
            var gamePlayerActionList = gamePlayerActionDict.Data.Values.ToList();

            // Every playbook action is loaded with an empty filter, so the loop can look up each
            // action's argument kind by its id.
            var actionDict = SqlQuery.Select<SqlSpecPlaybookAction, SqlDictionaryActionArgType>(
                new SqlFilter(),
                connectionParameters);
            bool hasBeenFound = false;

            foreach (var gamePlayerAction in gamePlayerActionList)
            {
                // The flag is reset for each action, so the empty-route fallback at the end of the
                // loop applies to this action only.
                hasBeenFound = false;
                //A route has to be displayed, but it is classified as an action
                if (actionDict.Data[(ulong)gamePlayerAction.IdPlaybookActions].first == Playbook_Actions_Arg.ROUTE_HB
                    || actionDict.Data[(ulong)gamePlayerAction.IdPlaybookActions].first == Playbook_Actions_Arg.ROUTE_TE
                    || actionDict.Data[(ulong)gamePlayerAction.IdPlaybookActions].first == Playbook_Actions_Arg.ROUTE_WR)
                {
                    // An empty Arg1 skips the action entirely, so it gets no entry rather than an
                    // empty list. A non-empty Arg1 must parse as an integer route type id, or
                    // int.Parse throws.
                    if (gamePlayerAction.Arg1 == "")
                    {
                        continue;
                    }
                    var routeActionDict = SqlQuery.Select<SqlSpecRouteAction, SqlDictionaryRouteAction>(
                        new SqlFilterRouteAction { IdRouteType = int.Parse(gamePlayerAction.Arg1) },
                        connectionParameters);
                    var routeActionList = routeActionDict.Data.Values.ToList();
                    // A formation item on the negative X side gets its route mirrored. For
                    // example, a step at X = 3 becomes X = -3, and Y is left unchanged.
                    if (formationItem.X < 0)
                    {
                        foreach (var routAct in routeActionList)
                        {
                            routAct.Argument.X = -routAct.Argument.X;
                        }
                    }
                    // Dictionary.Add throws on a repeated key, so each action must match at most
                    // one of the branches in this loop.
                    result.Add(gamePlayerAction, routeActionList);
                    hasBeenFound = true;
                }

                if (gamePlayerAction.IdPlaybookActions == ROUTE_ACTION_STANDARD)
                {
                    var routeActionDict = SqlQuery.Select<SqlSpecRouteAction, SqlDictionaryRouteAction>(
                        new SqlFilterRouteAction { IdRouteType = ROUTE_TYPE_STANDARD },
                        connectionParameters);
                    var routeActionList = routeActionDict.Data.Values.ToList();
                    // Here the side comes from the text of Arg1, not from the item's position: any
                    // Arg1 that contains "Left" flips the X of every step.
                    if (gamePlayerAction.Arg1.Contains("Left"))
                    {
                        foreach (var routAct in routeActionList)
                        {
                            routAct.Argument.X = -routAct.Argument.X;
                        }
                    }
                    result.Add(gamePlayerAction, routeActionList);
                    hasBeenFound = true;
                }

                if (gamePlayerAction.IdPlaybookActions == ROUTE_ACTION_BACK_FOUR)
                {
                    var routeActionDict = SqlQuery.Select<SqlSpecRouteAction, SqlDictionaryRouteAction>(
                        new SqlFilterRouteAction { IdRouteType = ROUTE_TYPE_BACK_FOUR },
                        connectionParameters);
                    var routeActionList = routeActionDict.Data.Values.ToList();
                    if (gamePlayerAction.Arg1.Contains("Left"))
                    {
                        foreach (var routAct in routeActionList)
                        {
                            routAct.Argument.X = -routAct.Argument.X;
                        }
                    }
                    result.Add(gamePlayerAction, routeActionList);
                    hasBeenFound = true;
                }

                if (gamePlayerAction.IdPlaybookActions == ROUTE_ACTION_WR_OUTSIDE_BACKFIELD)
                {
                    var routeActionDict = SqlQuery.Select<SqlSpecRouteAction, SqlDictionaryRouteAction>(
                        new SqlFilterRouteAction { IdRouteType = ROUTE_TYPE_WR_OUTSIDE_BACKFIELD },
                        connectionParameters);
                    var routeActionList = routeActionDict.Data.Values.ToList();
                    if (gamePlayerAction.Arg1.Contains("Left"))
                    {
                        foreach (var routAct in routeActionList)
                        {
                            routAct.Argument.X = -routAct.Argument.X;
                        }
                    }
                    result.Add(gamePlayerAction, routeActionList);
                    hasBeenFound = true;
                }

                //Return an empty route when nothing can be found
                if (!hasBeenFound)
                    result.Add(gamePlayerAction, new List<RouteAction>());
            }
            return result;
        }

        /// <summary>
        /// Builds the nested game object in two passes. The first pass builds the route map for
        /// every formation item, keyed by the item id cast to int. The second pass creates the
        /// player, action and route objects in the order the dictionaries enumerate.
        /// </summary>
        public SilverGame SqlGetSilverGame(int idGame, int idFormation, SqlConnectionParameters connectionParameters)
        {
            var formationItemDictionary = SqlQuery.Select<SqlSpecFormationItem, SqlDictionaryFormationItem>(
                new SqlFilterFormationItem { FormationID = idFormation },
                connectionParameters);
            var dict = new Dictionary<int, Dictionary<GamePlayerActionDB, List<RouteAction>>>();
            foreach (ulong idFormationItem in formationItemDictionary.Data.Keys)
            {
                dict.Add((int)idFormationItem, GetPlayerActionDbRouteActionDic(idGame, formationItemDictionary.Data[idFormationItem], connectionParameters));
            }
            
            var silverGame = new SilverGame(idGame);
            foreach (var formationItem in formationItemDictionary.Data.Values)
            {
                var silverPlayer = new SilverPlayer(formationItem);
                // The lookup uses formationItem.ID, so each item's ID must equal its key in
                // formationItemDictionary.Data, or the indexer throws KeyNotFoundException.
                var dictPlayerAction = dict[formationItem.ID];
                foreach (var kvp in dictPlayerAction)
                {
                    var silverAction = new SilverAction(kvp.Key);
                    foreach (var route in kvp.Value)
                    {
                        var silverRoute = new SilverRoute(route);
                        silverAction.AddSilverRoute(silverRoute);
                    }
                    silverPlayer.AddSilverAction(silverAction);
                }
                silverGame.AddSilverPlayer(silverPlayer);
            }
            return silverGame;
        }
    }
}
