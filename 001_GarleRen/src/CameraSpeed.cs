/*
 * Nested enum of three camera speeds, from SLOW = 0 to FAST = 2.
 */
using System;

namespace GarleRen
{
    public struct CameraSpeed
    {
        public enum Type
        {
            SLOW = 0,
            NORMAL = 1,
            FAST = 2,

        };
    };
}
