/*
 * Holds one RouteAction, so that SqlPlaybookDisplay can attach each route step to a SilverAction
 * as a serializable object.
 */
using System;

namespace Server.Sql.Specific
{
    [Serializable]
    public class SilverRoute
    {
        public RouteAction routeAction;

        public SilverRoute(RouteAction routeAction) {
            this.routeAction = routeAction;
        }


    }
}
