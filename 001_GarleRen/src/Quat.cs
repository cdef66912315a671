/*
 * Holds a rotation as four floats, converts it to and from Euler angles, inverts it and composes
 * two rotations by the Hamilton product; none of these changes its operands.
 */
using System;

namespace GarleRen.RPC
{
    /// <summary>
    /// Rotation quaternion sent to the engine as JSON {x, y, z, w}. Euler angles are in degrees,
    /// applied about X, then Y, then Z.
    /// </summary>
    public class Quat
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quat() : this(0f, 0f, 0f, 1f) { }

        public Quat(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quat IDENTITY { get { return new Quat(0f, 0f, 0f, 1f); } }

        public static Quat EulerToQuat(Vec3 _degrees)
        {
            // These are half-angles in radians, degrees·π/360: 90° about X gives hx = π/4, so x =
            // w ≈ 0.7071 and y = z = 0.
            double hx = _degrees.x * Math.PI / 360.0, hy = _degrees.y * Math.PI / 360.0, hz = _degrees.z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx), cy = Math.Cos(hy), sy = Math.Sin(hy), cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quat(
                (float)(sx * cy * cz - cx * sy * sz),
                (float)(cx * sy * cz + sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz),
                (float)(cx * cy * cz + sx * sy * sz));
        }

        public Vec3 ToEuler()
        {
            double ax = Math.Atan2(2.0 * (w * x + y * z), 1.0 - 2.0 * (x * x + y * y));
            // Rounding can push the sine just past ±1, where Asin gives NaN; the clamp holds the Y
            // angle at ±90° instead.
            double ay = Math.Asin(Math.Max(-1.0, Math.Min(1.0, 2.0 * (w * y - z * x))));
            double az = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (y * y + z * z));
            return new Vec3((float)(ax * 180.0 / Math.PI), (float)(ay * 180.0 / Math.PI), (float)(az * 180.0 / Math.PI));
        }

        public Quat Inverse()
        {
            // n is the squared norm; for a unit quaternion it is 1, and the inverse is just the
            // conjugate.
            float n = x * x + y * y + z * z + w * w;
            return new Quat(-x / n, -y / n, -z / n, w / n);
        }

        /// <summary>
        /// Rotating by a * b applies b first, then a.
        /// </summary>
        public static Quat operator *(Quat a, Quat b)
        {
            return new Quat(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
    }
}
