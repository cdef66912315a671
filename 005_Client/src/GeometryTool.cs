/*
 * Static 2D helpers over WPF Line and Point: segment length and the shorter of two segments, a
 * point a given distance back from a segment's second end, the perpendicular foot from a point
 * clamped onto a segment, points offset by a length and an angle in degrees, and an error-term
 * line walk that hands each point to a DrawPoint callback. The methods share no state and work
 * only on their arguments.
 */
using System;
using System.Windows;
using System.Windows.Shapes;

namespace Client
{
    public class GeometryTool
    {
        /// <summary>
        /// Callback that DrawLine invokes once for every generated point, the starting point
        /// included.
        /// </summary>
        public delegate void DrawPoint(Point point);

        public static double GetLineLength(Line line)
        {
            return Math.Sqrt(Math.Pow(line.X1 - line.X2, 2) + Math.Pow(line.Y1 - line.Y2, 2));
        }

        /// <summary>
        /// Returns lineCompare when lineShortest is null, so a search can start from null; on equal
        /// lengths the current lineShortest is kept because the comparison is strict.
        /// </summary>
        public static Line GetShortestLine(Line lineShortest, Line lineCompare)
        {
            if (lineShortest == null)
                return lineCompare;

            if (GetLineLength(lineCompare) < GetLineLength(lineShortest))
                return lineCompare;

            return lineShortest;
        }

        public static Point GetPointOnLineAtLength(Line line, double pointLength)
        {
            Point result = new Point();

            if (line.X1 != line.X2)
            {
                double deltaX = line.X2 - line.X1;
                double deltaY = line.Y2 - line.Y1;
                // Atan keeps the angle between minus and plus half pi, so the cosine is positive
                // and the X1 < X2 branch picks the sign; either way the result moves pointLength
                // from (X2,Y2) toward (X1,Y1). Example: (0,0)-(3,4) with length 1 gives offset
                // (0.6,0.8) and result (2.4,3.2).
                double angle = Math.Atan(deltaY / deltaX);
                double offsetX = pointLength * Math.Cos(angle);
                double offsetY = pointLength * Math.Sin(angle);

                if (line.X1 < line.X2)
                {
                    result.X = line.X2 - offsetX;
                    result.Y = line.Y2 - offsetY;
                }
                else
                {
                    result.X = line.X2 + offsetX;
                    result.Y = line.Y2 + offsetY;
                }
            }
            else
            {
                result.X = line.X2;
                // Vertical line: the result moves pointLength from Y2 toward Y1 on the Y axis.
                result.Y = line.Y2 - pointLength * Math.Sign(line.Y2 - line.Y1);
            }

            return result;
        }

        /// <summary>
        /// Returns the segment from point to its perpendicular foot, with the foot clamped into the
        /// box spanned by the endpoints, which puts a foot lying past either end onto that end.
        /// Example: line (0,0)-(4,4) and point (0,4) give slope 1, perpendicular slope -1 and foot
        /// (2,2).
        /// </summary>
        public static Line GetIntersectPointWithLine(Point point, Line line)
        {
            double x = 0;
            double y = 0;

            if (line.X2 != line.X1)
            {
                double slope = (line.Y2 - line.Y1) / (line.X2 - line.X1);
                double intercept = line.Y1 - slope * line.X1;

                if (slope != 0)
                {
                    double perpendicularSlope = -1 / slope;
                    double perpendicularIntercept = point.Y - perpendicularSlope * point.X;
                    x = (perpendicularIntercept - intercept) / (slope - perpendicularSlope);
                    y = slope * x + intercept;
                }
                else
                {
                    // Horizontal line: the perpendicular is vertical, so the foot keeps point.X.
                    y = line.Y1;
                    x = point.X;
                }
            }
            else
            {
                x = line.X1;
                y = point.Y;
            }

            double minX = Math.Min(line.X1, line.X2);
            double maxX = Math.Max(line.X1, line.X2);
            double minY = Math.Min(line.Y1, line.Y2);
            double maxY = Math.Max(line.Y1, line.Y2);

            x = Math.Min(x, maxX);
            x = Math.Max(x, minX);
            y = Math.Min(y, maxY);
            y = Math.Max(y, minY);

            return new Line { X1 = point.X, Y1 = point.Y, X2 = x, Y2 = y };
        }

        /// <summary>
        /// Angle is in degrees. The X offset is applied away from the target and the Y offset
        /// toward it; equal coordinates take the else branches. Example: origin (0,0), target
        /// (10,10), length 10 and angle 60 give (-5, 8.66).
        /// </summary>
        public static Point GetThirdPoint(Point pointOrigin, Point pointTarget, double length, double angle)
        {
            double offsetX = Math.Cos(angle * Math.PI / 180) * length;
            double offsetY = Math.Sin(angle * Math.PI / 180) * length;
            Point result = new Point(pointOrigin.X, pointOrigin.Y);

            if (pointOrigin.X < pointTarget.X)
                result.X -= offsetX;
            else
                result.X += offsetX;

            if (pointOrigin.Y < pointTarget.Y)
                result.Y += offsetY;
            else
                result.Y -= offsetY;

            return result;
        }

        /// <summary>
        /// Sine gives X and cosine gives Y, so the angle is measured from the Y axis: 0 yields (0,
        /// length) and 90 about (length, 0).
        /// </summary>
        public static Point GetPointTrigo(double length, double angle)
        {
            double x = Math.Sin(angle * Math.PI / 180) * length;
            double y = Math.Cos(angle * Math.PI / 180) * length;
            return new Point(x, y);
        }

        public static void DrawLine(Point pointOrigin, Point pointTarget, double step, DrawPoint drawPoint)
        {
            double x = pointOrigin.X;
            double y = pointOrigin.Y;
            double deltaX = pointTarget.X - pointOrigin.X;
            double deltaY = pointTarget.Y - pointOrigin.Y;
            double stepX = deltaX > 0 ? step : -step;
            double stepY = deltaY > 0 ? step : -step;
            double error;

            deltaX = Math.Abs(deltaX);
            deltaY = Math.Abs(deltaY);

            // With both deltas zero neither loop runs, so only the start point is drawn.
            drawPoint(new Point(x, y));

            // The axis with the larger delta advances on every iteration, and the error term,
            // seeded with half that delta, decides when the other axis steps. Equal deltas take
            // the Y-major loop. Example: (0,0) to (4,2) with step 1 draws (0,0), (1,1), (2,1),
            // (3,2), (4,2).
            if (deltaX > deltaY)
            {
                error = deltaX / 2;
                for (double i = 1; i <= deltaX; i++)
                {
                    x += stepX;
                    error += deltaY;
                    if (error >= deltaX)
                    {
                        error -= deltaX;
                        y += stepY;
                    }
                    drawPoint(new Point(x, y));
                }
                return;
            }

            error = deltaY / 2;
            for (double i = 1; i <= deltaY; i++)
            {
                y += stepY;
                error += deltaX;
                if (error >= deltaY)
                {
                    error -= deltaY;
                    x += stepX;
                }
                drawPoint(new Point(x, y));
            }
        }
    }
}
