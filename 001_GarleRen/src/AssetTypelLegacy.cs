/*
 * Legacy asset-type flags in which each member is its own bit, so several types can be combined
 * with bitwise OR.
 */
using System;

namespace GarleRen
{
    /// <summary>
    /// [Flags] makes ToString and Enum.Parse show a combined value as its member names, separated
    /// by commas.
    /// </summary>
    [Flags]
    public enum AssetTypelLegacy
    {
        /// <summary>
        /// Unknown_Legacy = 1 takes bit 0, so the fifteen members cover bits 0 through 14 and none
        /// overlap.
        /// </summary>
        Unknown_Legacy                = 1,
        Dummy_Legacy                  = 1 << 1,
        Texture_Legacy                = 1 << 2,
        SurfaceShader_Legacy          = 1 << 3,
        Mesh_Legacy                   = 1 << 4,
        Prefab_Legacy                 = 1 << 5,
        Animation_Legacy              = 1 << 6,
        AnimSet_Legacy                = 1 << 7,
        Material_Legacy               = 1 << 8,
        World_Legacy                  = 1 << 9,
        TextureConfig_Legacy          = 1 << 10,
        RenderStep_Legacy             = 1 << 11,
        Sequence_Legacy               = 1 << 12,
        Templat_Legacye               = 1 << 13,
        CustomType_Legacy             = 1 << 14,
    }
}
