/*
 * Serializable triple that pairs the argument types of an action's first and second arguments with
 * the step the action belongs to.
 */
using SimulationServer.Enums;
using System;

namespace SimulationServer.Structs
{
    [Serializable]
    public struct ActionArgType
    {
        public Playbook_Actions_Arg first;
        public Playbook_Actions_Arg second;
        public Playbook_Actions_Step step;

        public ActionArgType(Playbook_Actions_Arg arg1, Playbook_Actions_Arg arg2, Playbook_Actions_Step step)
        {
            first = arg1;
            second = arg2;
            this.step = step;
        }
    }
}
