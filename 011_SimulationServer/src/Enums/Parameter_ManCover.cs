/*
 * Man cover styles; zero, the value of an unset field, is Undefined.
 */
using System;

namespace SimulationServer.Enums
{
    [Serializable]
    public enum Parameter_ManCover
    {
        Undefined = 0,
        Shade = 1,
        Bump = 2
    }
}
