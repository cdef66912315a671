/*
 * 3D vector arithmetic whose operators return new vectors and leave both operands unchanged.
 */
using System;
using Newtonsoft.Json;

namespace GarleRen
{
    /// <summary>
    /// Mutable 3D vector sent to the engine as JSON {x, y, z}.
    /// </summary>
    public class Vec3
    {
        public float x;
        public float y;
        public float z;

        public Vec3() { }

        public Vec3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        /// <summary>
        /// Each read builds a new vector, so a caller that changes one never alters ZERO or ONE for
        /// anyone else.
        /// </summary>
        public static Vec3 ZERO { get { return new Vec3(0f, 0f, 0f); } }
        public static Vec3 ONE { get { return new Vec3(1f, 1f, 1f); } }

        /// <summary>
        /// Derived on each read and skipped by the serializer; Vec3(3, 4, 0) gives 5.
        /// </summary>
        [JsonIgnore]
        public float length { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vec3 operator +(Vec3 a, Vec3 b) { return new Vec3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vec3 operator -(Vec3 a, Vec3 b) { return new Vec3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString()
        {
            return x + ", " + y + ", " + z;
        }
    }
}
