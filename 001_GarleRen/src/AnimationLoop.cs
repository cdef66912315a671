/*
 * Nested enum with three loop settings for animations: NONE is 0, FORCE_LOOP is 1 and
 * FORCE_NO_LOOP is 2.
 */
using System;

namespace GarleRen
{
    public struct AnimationLoop
    {
        public enum Type
        {
          NONE             = 0,
          FORCE_LOOP       = 1,
          FORCE_NO_LOOP    = 2,
        }
    }
}
