/*
 * Particle shapes with implicit values: QUAD is 0, MESH is 1 and TRIANGLE is 2.
 */
using System;

namespace GarleRen
{
    public struct ParticleSystemShape
    {
        public enum Type
        {
          QUAD,
          MESH,
          TRIANGLE,
        };
    };
}
