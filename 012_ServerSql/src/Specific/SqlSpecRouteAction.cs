/*
 * Reads the steps of routes from Route_Actions. SqlFilterRouteAction narrows the rows to one route
 * and sorts them by route and step order. SqlSpecRouteAction turns each record into a RouteAction,
 * keeping the argument text and also parsing it into a Point. GetDictionary gives the typed
 * collection the steps go into.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Windows;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Server.Sql.Specific
{
    /// <summary>
    /// Filters Route_Actions by route.
    /// </summary>
    public class SqlFilterRouteAction : SqlFilter
    {
        public int? IdRouteType;

        public override string GetFilter()
        {
            string filter = base.GetFilter();
            // A null IdRouteType keeps the steps of every route; IdRouteType 4 appends " AND
            // idRoute_Type = 4 ".
            if (IdRouteType != null)
                filter += " AND idRoute_Type = " + IdRouteType + " ";
            return filter;
        }

        public override string GetOrderBy()
        {
            // Ordering by route and then iOrder returns each route's steps together and in the
            // sequence they are followed.
            return " idRoute_Type, iOrder ";
        }
    }

    [Serializable()]
    public class SqlDictionaryRouteAction : SqlDictionary<RouteAction>
    {
        public SqlDictionaryRouteAction() {}
    }

    /// <summary>
    /// Reads the steps of the routes (Route_Actions), in their order.
    /// </summary>
    public class SqlSpecRouteAction : SqlTable
    {
        public SqlSpecRouteAction()
        {
        }

        public SqlSpecRouteAction(SqlHandler sqlHandler)
        {
            SetSqlHandler(sqlHandler);
        }

        public override string GetTableName()
        {
            return "Route_Actions";
        }

        public override string GetTableField()
        {
            return " idRoute_Type, idRoute_Actions_Type, Argument, iOrder ";
        }

        public override SqlObject BindRecord(DbDataRecord dbDataRecord)
        {
            // The first column is read as the row id, then the columns of GetTableField in their
            // listed order.
            int index = 0;
            RouteAction routeAction = new RouteAction();
            routeAction.ID = Convert.ToInt32(dbDataRecord[index++]);
            routeAction.Id = (ulong)routeAction.ID;
            routeAction.IdRouteType = Convert.ToInt32(dbDataRecord[index++]);
            routeAction.RouteActionType = (Route_Actions_Type)Convert.ToInt32(dbDataRecord[index++]);
            // Invariant culture keeps a decimal point in the text whatever the server culture,
            // which matches the invariant parse in ParsePoint. A NULL argument becomes an empty
            // string, so ParsePoint never receives null.
            routeAction.Args = dbDataRecord.IsDBNull(index) ? string.Empty : Convert.ToString(dbDataRecord[index], CultureInfo.InvariantCulture);
            index++;
            routeAction.Order = Convert.ToInt32(dbDataRecord[index++]);
            // Argument is derived from Args, so it must follow the read of Args above.
            routeAction.Argument = ParsePoint(routeAction.Args);
            return routeAction;
        }

        /// <summary>
        /// A "(x,y)" argument gives that point; any other argument (a step count, a time) the
        /// origin.
        /// </summary>
        private static Point ParsePoint(string args)
        {
            // For example, "(3.5,-2)" gives comma 4 and close 7, so x is parsed from "3.5" and y
            // from "-2", yielding Point(3.5, -2). "12" and "" fail the "(" test and give the
            // origin, as does any text where either number fails to parse. NumberStyles.Float
            // allows surrounding spaces, so "(1, 2)" still parses.
            int comma = args.IndexOf(',');
            int close = args.IndexOf(')');
            double x, y;
            if (args.StartsWith("(") && comma > 0 && close > comma
                && double.TryParse(args.Substring(1, comma - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && double.TryParse(args.Substring(comma + 1, close - comma - 1), NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                return new Point(x, y);
            // The default Point is (0,0).
            return new Point();
        }

        public override SqlDictionary GetDictionary()
        {
            return new SqlDictionaryRouteAction();
        }
    }
}
