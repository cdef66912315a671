/*
 * Static geometry helpers for replay: linear interpolation between two 3D points, and the point
 * reached by moving a given length from a source along a direction in the X/Y plane.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Xml.Serialization;
using SimulationServer.Replay;

namespace SimulationServer.Replay
{
    internal class GeometryToolServer
    {
        #region Partial Method
        /// <summary>
        /// Returns source + alpha·(dest − source): alpha 0 gives source, 1 gives dest, 0.5 the
        /// midpoint, and values outside 0..1 extrapolate along the same line.
        /// </summary>
        public static Point3D Lerp(Point3D source, Point3D dest, double alpha)
        {
            return alpha * (dest - source) + source;
        }

        //Return dest from a source, a direction and a distance.
        public static Point3D GetDestinationPoint(Point3D source, Vector3D direction, double length)
        {
            // Only X and Y are set, so the returned point's Z is 0 whatever the source's Z is.
            Point3D dest = new Point3D();
            if (direction.X != 0)
            {
                //be careful with assymptote.
                double theta = Math.Atan(direction.Y / direction.X);
                // Atan gives an angle in (−π/2, π/2), so the cosine is positive and the sign of
                // direction.X picks the side: direction (−1, 1) gives θ = −π/4, then subtracting x
                // and y moves by (−0.707, +0.707)·length.
                double x = length * Math.Cos(theta);
                double y = length * Math.Sin(theta);

                if (direction.X < 0)
                {
                    dest.X = source.X - x;
                    dest.Y = source.Y - y;
                }
                else
                {
                    dest.X = source.X + x;
                    dest.Y = source.Y + y;
                }
            }
            else
            {
                // With no X component the move runs straight along Y by length times the sign of
                // direction.Y, or not at all for a zero direction.
                dest.X = source.X;
                if (direction.Y != 0)
                    dest.Y = source.Y + length * Math.Abs(direction.Y) / direction.Y;
                else
                    dest.Y = source.Y;
            }

            return dest;
        }
        #endregion
    }
}
