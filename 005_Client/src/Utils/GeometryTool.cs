using System;
using System.Windows;

namespace Client.Utils
{
    /// <summary>
    /// Difference from pointA to pointB, with its Euclidean length computed once at construction.
    /// Later changes to X or Y do not update Length.
    /// </summary>
    public class Vector
    {
        public double X;
        public double Y;
        public double Length;

        public Vector(Point pointA, Point pointB)
        {
            X = pointB.X - pointA.X;
            Y = pointB.Y - pointA.Y;
            Length = ComputeLength();
        }

        private double ComputeLength()
        {
            return Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));
        }
    }

    /// <summary>
    /// Classe utilisée pour faciliter les calculs autour de la géométrie utilisée par les Tasks.
    /// </summary>
    public class GeometryTool
    {
        /// <summary>
        /// À partir d'un Point source, d'un vecteur de direction, retourne un point de destination.
        /// </summary>
        /// <param name="source"> Point de départ.</param>
        /// <param name="direction"> Direction vers laquelle se diriger.</param>
        /// <param name="length"> Longueur du mouvement.</param>
        public static Point GetDestinationPoint(Point source, Vector direction, double length)
        {
            // Moves length units from source along the direction of the vector; the vector's own
            // length is ignored. Example: direction (-3,4), length 10 gives atan(-4/3), so dx 6
            // and dy -8; because X is negative, the result is source + (-6, 8).
            Point destination = new Point();
            // le vecteur de direction n'est pas vertical (angle compris entre -90 et 90) -même par le cacul-
            if (direction.X != 0)
            {
                // Atan only yields angles between -90 and 90 degrees, so a leftward vector points
                // the wrong way until the signs are flipped below.
                double angleWithXAxis = Math.Atan(direction.Y/direction.X);
                double differenceX = (length*Math.Cos(angleWithXAxis));
                double differenceY = (length*Math.Sin(angleWithXAxis));
                // direction sur la gauche
                if (direction.X < 0)
                {
                    destination.X = source.X - differenceX;
                    destination.Y = source.Y - differenceY;
                }
                // direction sur la droite
                else
                {
                    destination.X = source.X + differenceX;
                    destination.Y = source.Y + differenceY;
                }
            }
            else
            {
                destination.X = source.X;
                #pragma warning disable
                // For a vertical vector, Abs(Y)/Y is the sign of Y, so the point moves up or down
                // by exactly length. A zero vector returns source.
                if (direction.Y != 0)
                    destination.Y = source.Y + (length * Math.Abs(direction.Y) / direction.Y);
                #pragma warning restore
                else
                    destination.Y = source.Y;
            }
            return destination;
        }
    }
}
