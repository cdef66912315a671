/*
 * Two phases, PRE_SNAP (1) and POST_SNAP (2); an unset field reads as Undefined (0).
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Playbook_Actions_Step
    {
        Undefined = 0,
        PRE_SNAP = 1,
        POST_SNAP = 2
    }
}
