/*
 * Values are ordinal, not the step counts: STEP_5 is 3 and STEP_7 is 4.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_Step
    {
        Undefined = 0,
        STEP_1 = 1,
        STEP_3 = 2,
        STEP_5 = 3,
        STEP_7 = 4
    }
}
