/*
 * Event payload pairing an SqlRouteType route with a Direction; the constructor takes direction
 * first, which is the reverse of the field order.
 */
using SimulationServer.Enums;
using SimulationServer.Sql;

namespace SimulationServer.Simulation.Events
{
    public struct EvArgPlayerRouteQB : IEventArgument
    {
        public SqlRouteType route;
        public Direction direction;

        public EvArgPlayerRouteQB(Direction direction, SqlRouteType route)
        {
            this.route = route;
            this.direction = direction;
        }
    }
}
