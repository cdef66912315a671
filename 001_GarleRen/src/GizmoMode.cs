/*
 * Gizmo reference frames; COUNT equals the number of real modes, three.
 */
using System;

namespace GarleRen
{
    public struct GizmoMode
    {
        public enum Type
        {
          ABSOLUTE = 0,
          RELATIVE = 1,
          VIEW     = 2,
          COUNT    = 3,
        };
    };
}
