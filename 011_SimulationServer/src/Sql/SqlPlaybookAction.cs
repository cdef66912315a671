/*
 * Holds one playbook action row: its action, two argument values and the step, keyed by the
 * inherited Id.
 */
using Server.Sql.Object;
using SimulationServer.Enums;

namespace SimulationServer.Sql
{
    public class SqlPlaybookAction : SqlObject
    {
        public PlaybookAction Action;
        public Playbook_Actions_Arg Arg1;
        public Playbook_Actions_Arg Arg2;
        public Playbook_Actions_Step Step;
    }
}
