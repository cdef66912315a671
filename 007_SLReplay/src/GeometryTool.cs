/*
 * Linear interpolation between two points in 2D and 3D. Alpha 0 gives source, alpha 1 gives dest,
 * and values outside 0..1 extrapolate along the same line.
 */
using System.Windows;

namespace SLReplay
{
    public class GeometryTool
    {
        public static Point Lerp(Point source, Point dest, double alpha)
        {
            // Example: source (0,0), dest (10,4) and alpha 0.25 give (2.5,1).
            return new Point(alpha * (dest.X - source.X) + source.X,
                             alpha * (dest.Y - source.Y) + source.Y);
        }

        public static Point3 Lerp3D(Point3 source, Point3 dest, float alpha)
        {
            return new Point3
            {
                X = alpha * (dest.X - source.X) + source.X,
                Y = alpha * (dest.Y - source.Y) + source.Y,
                Z = alpha * (dest.Z - source.Z) + source.Z
            };
        }
    }
}
