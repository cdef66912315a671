/*
 * Zone is 1 and Man is 2, the reverse of PassProtection, so convert between them by name.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Protect
    {
        Undefined = 0,
        Zone = 1,
        Man = 2
    }
}
