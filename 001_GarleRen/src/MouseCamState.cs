/*
 * Nested enum of mouse camera states from NONE = 0 to SUNROTATE = 7; Viewport.SetMouseCamState
 * forwards these values.
 */
using System;

namespace GarleRen
{
    public struct MouseCamState
    {
        public enum Type
        {
            NONE = 0,
            MOVE = 1,
            ROTATE = 2,
            HEIGHT = 3,
            SELECTION = 4,
            ORBITAL = 5,
            ORBITAL_PAN = 6,
            SUNROTATE = 7,
        };
    };
}
