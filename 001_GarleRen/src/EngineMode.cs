/*
 * Nested enum of engine modes: default, material editor and world editor, numbered 0 to 2.
 */
using System;

namespace GarleRen
{
    public struct EngineMode
    {
        public enum Type
        {
            DEFAULT = 0,
            MATERIAL_EDITOR = 1,
            WORLD_EDITOR = 2,
        };
    };
}
