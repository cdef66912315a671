/*
 * Describes a football field centred on the origin, with X across the width, Y along the length
 * and Z up, and answers where a point lies relative to it. The static constants derive from
 * Constant and back the static queries: clamping a position onto the hash marks or inside the
 * field, testing end zone or boundary membership, and returning an end zone's centre point. An
 * instance also builds two end zone rectangles and two goal posts from literal sizes in its
 * constructor. GetGoalPost and IsBetweenGoalPost read those goal posts, so they need a constructed
 * Field rather than the static members.
 */
using System;
using System.Linq;
using System.Windows.Media.Media3D;

namespace SimulationServer.Simulation
{
    public class Field
    {
        public enum EndZone
        {
            /// <summary>
            /// EndZoneBottom and EndZoneTop are 0 and 1, the same slots used by _endZones and
            /// _goalPosts; Undefined names neither end.
            /// </summary>
            EndZoneBottom = 0,
            EndZoneTop = 1,
            Undefined = 2,

        }

        /// <summary>
        /// Static initialisers run in declaration order, so these three must stay above the fields
        /// derived from them. If they were moved below, BorderLimit and HashMarkToCenter would read
        /// 0 for FieldWidth.
        /// </summary>
        public static readonly float EndZoneWidth = Constant.EndZoneWidth;
        public static readonly float FieldWidth   = Constant.FieldWidth;
        public static readonly float FieldLength  = Constant.FieldLength;

        /* Player can't have the Ball at less than 5 yard from the border */
        public static readonly float FieldSecurityDistanceToBorder = 5f;

        /* abs(X) of the Ball can't be superior to Border Limit */
        public static readonly float BorderLimit = FieldWidth / 2 - FieldSecurityDistanceToBorder;

        /* Distance between Hash Mark and side line */
        public static readonly float HashMarkToSideLine  = 22f;

        /* Hash MArk on the X axis | Hardcoded | abs(X) < HashMarkToCenter */
        public static readonly float HashMarkToCenter = (FieldWidth / 2) - HashMarkToSideLine;

        /* MAx distance from 0 on the Y axis | Distance  from 0 to EndZone */
        public static readonly float BorderEndZone = Constant.FieldLength/ 2 - Constant.EndZoneWidth - 0.1f;

        /* Distance between Y center axis and  RedZone  */
        public static readonly float CenterToRedZone = (Constant.FieldLength / 2) - Constant.EndZoneWidth - Constant.RedZoneWidth;

        /* GoalPost height */
        public static readonly float UprightUp = 3.05f; // 3.05m = 10ft.

        /* GoalPost width */
        public static readonly float UprightWidth = 5.64f; // 5.64m = 18ft.6inc.

    /* -- member -- */
        private Rect3D      _ground;        // Rectangle that represent the ground
        private Rect3D[]    _endZones;      // Rectangle[0] => bottom  Rectangle[1] => top
        private GoalPost[]  _goalPosts;     // 0 -> Goal to Bottom , 1 -> Goalt to Top

        /// <summary>
        /// Builds the geometry from literal metre values rather than the Constant fields. With
        /// fieldW 48.8 and fieldL 109.7, side is 24.4 and baseline is 54.85, so the ground spans X
        /// from -24.4 to 24.4 and Y from -54.85 to 54.85.
        /// </summary>
        public Field()
        {
             /* GoalPost 10 feet up and 18 feet 6 inches to center */
            float up = UprightUp;
            float large = UprightWidth;

            /* Field 120 yards x 53 yards 1 feet*/
            float endZone = 48.8f;
            float endZoneWidth = 9.1f;
            float fieldW = 48.8f;
            float fieldL = 109.7f;

            float side = fieldW / 2;
            float baseline = fieldL / 2;

            // initialisation of arrays
            _endZones = new Rect3D[2];
            _goalPosts = new GoalPost[2];

            /*--------- Initialize Field Data -----------------*/
            _ground.X = -side;
            _ground.Y = -baseline;
            _ground.Z = 0;
            _ground.SizeX = fieldW;
            _ground.SizeY = fieldL;
            _ground.SizeZ = 0;

            /*-------- Initialize EndZones ------------------- */
            /*  =  End Zone Bottom  =  */
            _endZones[0].X = -side;
            // The bottom rectangle starts at Y = -54.85 + 9.1 = -45.75 and extends 9.1 in +Y.
            _endZones[0].Y = -baseline + endZoneWidth;
            _endZones[0].Z = 0;

            _endZones[0].SizeX = endZone;
            _endZones[0].SizeY = endZoneWidth;
            _endZones[0].SizeZ = 0;

              /* GoalPosts manipulation */
            _goalPosts[0].uprightLeft.X = -(large / 2);
            _goalPosts[0].uprightLeft.Y = -(baseline);
            _goalPosts[0].uprightLeft.Z = up;

            _goalPosts[0].uprightRight.X = (large / 2);
            _goalPosts[0].uprightRight.Y = -(baseline);
            _goalPosts[0].uprightRight.Z = up;
          
            /*  =  End Zone TOP  =  */

            _endZones[1].X = -side;
            // The top rectangle starts at Y = 54.85 - 9.1 = 45.75 and its SizeY of 9.1 reaches the
            // end line at 54.85.
            _endZones[1].Y = baseline - endZoneWidth;
            _endZones[1].Z = 0;

            _endZones[1].SizeX = endZone;
            _endZones[1].SizeY = endZoneWidth;
            _endZones[1].SizeZ = 0;

            /* GoalPosts manipulation */
            _goalPosts[1].uprightLeft.X = -(large / 2);
            _goalPosts[1].uprightLeft.Y = baseline;
            _goalPosts[1].uprightLeft.Z = up;

            _goalPosts[1].uprightRight.X = (large / 2);
            _goalPosts[1].uprightRight.Y = baseline;
            _goalPosts[1].uprightRight.Z = up;

        }

        ~Field()
        {
            _endZones = null;
            _goalPosts = null;
        }

        /*------- Public ---------*/

        /* Use to Clamp CarryPlayer on the edge of the Field */
        public static Point3D ClampInHashMarks(Point3D initialPosition, bool clampOutsideEndzone)
        {
            // X is limited to the band between the hash marks, and Y is limited to BorderEndZone
            // only when clampOutsideEndzone is set; Z is always 0 in the result.
            double resultX = initialPosition.X;
            double resultY = initialPosition.Y;

            // For example, X = HashMarkToCenter + 3 becomes HashMarkToCenter and X =
            // -(HashMarkToCenter + 3) becomes its negative, while values already between the marks
            // pass unchanged.
            if (resultX > HashMarkToCenter)
            {
                resultX = HashMarkToCenter;
            }
            if (resultX < -HashMarkToCenter)
            {
                resultX = -HashMarkToCenter;
            }

            // BorderEndZone sits 0.1 short of the goal line, so a Y clamped here fails IsInEndZone
            // for both ends.
            if (clampOutsideEndzone)
            {
                if (resultY > BorderEndZone)
                {
                    resultY = BorderEndZone;
                }
                if (resultY < -BorderEndZone)
                {
                    resultY = -BorderEndZone;
                }
            }

            return new Point3D(resultX, resultY, 0);
        }

        public static Point3D ClampInField(Point3D initialPosition)
        {
            // Works on a copy of the input and keeps Z. It pulls X and Y to 0.1 inside each edge,
            // so the result always passes the strict tests of IsPointInside and never triggers
            // IsFrontOut.
            Point3D position = new Point3D(initialPosition.X, initialPosition.Y, initialPosition.Z);

            position.X = Math.Max(position.X, -(FieldWidth / 2 - 0.1));
            position.X = Math.Min(position.X,  (FieldWidth / 2 - 0.1));
            position.Y = Math.Max(position.Y, -(FieldLength / 2 - 0.1));
            position.Y = Math.Min(position.Y,  (FieldLength / 2 - 0.1));

            return position;
        }

        public GoalPost GetGoalPost(EndZone zone)
        {
             // Any zone other than EndZoneTop, Undefined included, returns the bottom goal post.
             return _goalPosts[zone == EndZone.EndZoneTop ? 1 : 0];
        }

        public static bool IsInEndZone(Point3D position, EndZone zone) 
        {
            bool result  = false;
            // baseLine is the goal line. The test is strict and one-sided: a Y exactly on it is
            // outside, X is not checked, points beyond the end line still count, and Undefined
            // always gives false.
            float baseLine = FieldLength/2 - EndZoneWidth;

            if ( ( (zone == EndZone.EndZoneTop) && (position.Y > baseLine) ) ||
                 ( (zone == EndZone.EndZoneBottom ) && (position.Y < -baseLine) ) ){
                    result = true;
            }

            return result;
        }

        public static Point3D GetEndZonePoint(EndZone zone)
        { 
            // Returns X = 0 and Z = 0 on the goal line; anything other than EndZoneBottom,
            // Undefined included, gives the top end.
            float baseLine = FieldLength / 2 - EndZoneWidth;
            
            if (zone == EndZone.EndZoneBottom)
            {
                return new Point3D(0f, -baseLine, 0f);
            } else {
                return new Point3D(0f, baseLine, 0f);
            }

        }

        public bool IsBetweenGoalPost(Point3D position, EndZone zone)
        {
            GoalPost goalPost = GetGoalPost(zone);

            // Passes only when X lies strictly between the two uprights and Z is above the right
            // upright's height. Y is not tested, so the caller decides whether the ball has
            // reached the end line.
            if ( (goalPost.uprightLeft.X < position.X) && (position.X < goalPost.uprightRight.X) && (position.Z > goalPost.uprightRight.Z))
            {
                return true;
            } 

            return false;
        }

        public static bool IsPointInside(Point3D position)
        {
            bool result = false;

            // Both bounds are strict, so a point exactly on a side line or end line counts as
            // outside; Z is ignored.
            if ((Math.Abs(position.X) < (FieldWidth / 2)) && (Math.Abs(position.Y) < (FieldLength / 2)))
            {
                result = true;
            }

            return result;
        }

        public static bool IsFrontOut(Point3D position)
        {
            // Only Y is checked, using >=, so a point on the end line is out here while sideline
            // positions never are; this is the Y complement of IsPointInside.
            if (Math.Abs(position.Y) >= (FieldLength / 2)) { 
                return true;
            } 

            return false;
        }

    }
}
