using System;
using System.Linq;
using System.Windows.Media.Media3D;
using SimulationServer.Structs;

namespace SimulationServer.Utils
{
    public static class Tools
    {
        /// <summary>
        /// Yard conversions multiply or divide by this factor, so MeterToYard(0.9144) gives about
        /// 1.
        /// </summary>
        private static float _oneMeterInYards = 1.0936133f;
        private static float _oneInchInMeter = 0.0254f;
        public static float SqrtTwo = (float)Math.Sqrt(2);
        public static float SqrtTwoDiv2 = SqrtTwo / 2f;
        public static float Epsilon = 0.001f;
        public static Vector3D PointOrigin { get { return new Vector3D(0, 0, 0); } }

        /// <summary>
        /// Return the value power 2 !
        /// </summary>
        public static float Square(this float value)
        {
            return value * value;
        }

        /// <summary>
        /// Return the value power 4 !
        /// </summary>
        public static float SquareSquare(float value)
        {
            return value * value * value * value;
        }


        /// <summary>
        /// Conversion from a distance in meters to a distance in yards
        /// </summary>
        public static float MeterToYard(float distance)
        {
            //O.9144 meter = 1 yard
            return distance * _oneMeterInYards;
        }

        /// <summary>
        /// Conversion from a distance in yards to a distance in meters
        /// </summary>
        public static float YardToMeter(this float distance)
        {
            //O.9144 meter = 1 yard
            return distance / _oneMeterInYards;
        }

        /// <summary>
        /// Conversion from a distance in inches to a distance in meters
        /// </summary>
        public static float InchToMeter(float distance)
        {
            return distance * _oneInchInMeter;
        }

        /// <summary>
        /// Conversion from a distance in meters to a distance in inches!
        /// </summary>
        public static float MeterToInch(float distance)
        {
            return distance / _oneInchInMeter;
        }

        /// <summary>
        /// Rotate de vector according to an angle of 45° in a trigonometric manner
        /// If positive == false, the rotation is clockWise
        /// </summary>
        /// <param name="vector">Vector to rotate</param>
        /// <param name="positive">Rotation direction</param>
        public static Vector3D Rotate45(Vector3D vector, bool positive)
        {
            // Only X and Y are rotated and Z is dropped, so this works on the field plane and the
            // result always has Z = 0.
            double newX = 0f, newY = 0f;
            double cos = SqrtTwoDiv2, sin = SqrtTwoDiv2;

            if (positive)
            {
                newX = vector.X * cos - vector.Y * sin;
                newY = vector.X * sin + vector.Y * cos;
            }
            else
            {
                newX = vector.X * cos + vector.Y * sin;
                // With cos = sin = √2/2, (1, 0) becomes about (0.707, -0.707) here and (0.707,
                // 0.707) in the positive branch.
                newY = vector.X * -sin + vector.Y * cos;
            }
            return new Vector3D(newX, newY, 0);

        }

        public static bool DistanceIsGreaterThan(this Point3D pos1, Point3D pos2, float value)
        {
            // Squaring the threshold avoids a square root; value must be in the same unit as the
            // positions, so 2 here means a distance of 2.
            return (pos1 - pos2).LengthSquared > value * value;
        }

        public static bool DistanceIsLowerThan(Point3D pos1, Point3D pos2, float value)
        {
            // Equality counts as lower, so exactly one of this and DistanceIsGreaterThan is true
            // for any pair of points.
            return (pos1 - pos2).LengthSquared <= value * value;
        }

        public static bool DistanceSquaredIsGreaterThan(Point3D pos1, Point3D pos2, float value)
        {
            // Here value is already a squared distance: pass 4 to test a distance of 2.
            return (pos1 - pos2).LengthSquared > value;
        }

        public static bool DistanceSquaredIsLowerThan(Point3D pos1, Point3D pos2, float value)
        {
            return (pos1 - pos2).LengthSquared <= value;
        }

        public static float DistFromLineOfScrimmage(Point3D position, Point3D gamePosition)
        {
            // Only the Y offset counts, so Y is taken as the downfield axis in meters; a 9.144 m
            // gap gives 10 yards whichever side the player is on.
            return Math.Abs(Tools.MeterToYard((float)(position.Y - gamePosition.Y)));
        }
    }
}
