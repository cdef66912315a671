/*
 * Turns a SilverGame into lookup tables. Each player's formation item is stored by its ID, and
 * that player's actions are stored under the same formation item ID. Each action's routes are
 * stored under the action's own ID. The tables are filled once in the constructor and can be
 * replaced only from inside the class.
 */
using System.Windows;
using Server.Sql;
using Server.Sql.Specific;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Client
{
    public class VisualisatorParam
    {
        public TypeGameGroup GameTypeGroup;
        public Dictionary<int, FormationItemDB> FormationItemDBDic { private set; get; }
        public Dictionary<int, ObservableCollection<GamePlayerActionDB>> GamePlayerActionDBListDic { private set; get; }
        public Dictionary<int, ObservableCollection<RouteAction>> RouteActionListDic { private set; get; }
        public RoutedEventHandler GamePlayerVisualClick { private set; get; }

        public VisualisatorParam(SilverGame silverGame)
        {
            FormationItemDBDic = new Dictionary<int, FormationItemDB>();
            GamePlayerActionDBListDic = new Dictionary<int, ObservableCollection<GamePlayerActionDB>>();
            RouteActionListDic = new Dictionary<int, ObservableCollection<RouteAction>>();
            // Dictionary.Add throws ArgumentException on a repeated key. Construction therefore
            // fails if two players share a formation item ID, or if two actions anywhere in the
            // game share an action ID.
            foreach (SilverPlayer player in silverGame.vectorPlayer)
            {
                FormationItemDBDic.Add(player.formationItemDB.ID, player.formationItemDB);
                
                ObservableCollection<GamePlayerActionDB> observableCollection = new ObservableCollection<GamePlayerActionDB>();
                foreach (SilverAction action in player.vectorAction)
                {
                    observableCollection.Add(action.gamePlayerActionDB);
                    // A new route collection is made for each action, so an action with no routes
                    // still gets an empty entry.
                    ObservableCollection<RouteAction> observableCollection2 = new ObservableCollection<RouteAction>();
                    foreach (SilverRoute route in action.vectorRoute)
                    {
                        observableCollection2.Add(route.routeAction);
                    }
                    RouteActionListDic.Add(action.gamePlayerActionDB.ID, observableCollection2);
                }
                GamePlayerActionDBListDic.Add(player.formationItemDB.ID, observableCollection);
            }
        }
    }
}
