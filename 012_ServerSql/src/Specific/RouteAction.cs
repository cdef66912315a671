using System;
using System.Windows;
using Server.Sql.Object;

namespace Server.Sql.Specific
{
    /// <summary>
    /// One step of a route (Route_Actions): its action, its argument text and its place in the
    /// route. Argument is the point the argument text names, for drawing; it is a field so that a
    /// route drawn on the left can be mirrored in place.
    /// </summary>
    [Serializable]
    public class RouteAction : SqlObject
    {
        public int ID;
        public int IdRouteType;
        public Route_Actions_Type RouteActionType;
        public string Args;
        public int Order;
        public Point Argument;
    }
}
