/*
 * A single step of a route: an action kind, one typed argument, an order and an id. The copy
 * constructor builds a new ActionArgument from the source's raw text and type, so changing the
 * copy's argument leaves the original untouched. The two-argument constructor keeps and shares the
 * argument object it is given, and sets -1 for ID and order.
 */
using SimulationServer.Enums;
using System;

namespace SimulationServer.Structs
{
    [Serializable]
    public class RouteAction
    {
        public Route_Actions_Type Action { get; set; }
        public ActionArgument Argument { get; private set; }
        public int Order { get; set; }
        public int ID { get; private set; }
        public RouteAction(RouteAction routeAction)
        {
            this.ID = routeAction.ID;
            this.Order = routeAction.Order;
            this.Action = routeAction.Action;
            this.Argument = new ActionArgument(routeAction.Argument.RawArgument, routeAction.Argument.ArgumentType);
        }

        /// <summary>
        /// Only use for server-to-server request
        /// </summary>
        public RouteAction(Route_Actions_Type action, ActionArgument argument)
        {
            this.ID = -1;
            this.Order = -1;
            this.Action = action;
            this.Argument = argument;
        }

        /// <summary>
        /// Only use for server-to-server request
        /// </summary>
        public RouteAction(Route_Actions_Type action, string arg, int order, ulong ID)
        {
            this.ID = (int)ID;
            this.Order = order;
            this.Action = action;
            // STOP_AND_WAIT reads its argument as a TIME value; every other route action reads it
            // as a STEP count.
            if(action == Route_Actions_Type.STOP_AND_WAIT) Argument = new ActionArgument(arg, Playbook_Actions_Arg.TIME);
            else Argument = new ActionArgument(arg, Playbook_Actions_Arg.STEP);
        }
    }
}
