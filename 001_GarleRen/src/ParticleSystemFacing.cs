/*
 * Particle orientation: facing the camera or along one world axis, with values 0 to 3.
 */
using System;

namespace GarleRen
{
    public struct ParticleSystemFacing
    {
        public enum Type
        {
        CAMERA = 0,
        WORLD_X = 1,
        WORLD_Y = 2,
        WORLD_Z = 3,
      };
    };
}
