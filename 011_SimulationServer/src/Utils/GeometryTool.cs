using System;
using System.Windows.Media.Media3D;
using SimulationServer.Simulation;

namespace SimulationServer.Utils
{
  /// <summary>
  /// Comprends un certains nombre d'outils pour le calcul d'une position (intersection,...)
  /// </summary>
  public class GeometryTool
  {
    #region STATIC FUNCTION

    public static double GetSegmentLength(Point3D pointA,Point3D pointB)
    {
      // Distance in the XY plane only. Z is ignored.
      return Math.Sqrt(Math.Pow(pointA.X - pointB.X, 2.0) + Math.Pow(pointA.Y - pointB.Y, 2.0));
    }

    public static Point3D GetIntersectFromVerticalWithVector(Point3D originVector,Vector3D vector, Point3D originIntersect)
    {      
      // A vertical direction has no finite crossing with the line x = originIntersect.X, so Y is
      // NaN.
      if ( Math.Abs(vector.X)<double.Epsilon )
        return new Point3D(originIntersect.X,double.NaN,0);
      if ( vector.X==0)
        return new Point3D(originIntersect.X,double.NaN,0);
      double a = vector.Y / vector.X;
      // Line through originVector with slope a, evaluated at the vertical line x =
      // originIntersect.X.
      double b = originVector.Y - a*originVector.X;
      return new Point3D(originIntersect.X, (a * originIntersect.X + b), 0);
    }

    public static Vector3D GetOrtogonalVectorInZPlan(Vector3D vector)
    { 
      // Rotates +90 degrees in XY and keeps Z.
      return new Vector3D(-vector.Y, vector.X, vector.Z);
    }

    /// <summary>
    /// Calcul de l'intersection de deux droites
    /// </summary>
    /// <param name="origin1">origine du premier vecteur</param>
    /// <param name="vector1">vecteur sur la premiere droite</param>
    /// <param name="origin2">origine du second vecteur</param>
    /// <param name="vector2">vecteur sur la seconde droite</param>
    /// <returns>point d'intersection</returns>
    public static Point3D? GetVectorIntersect(Point3D origin1, Vector3D vector1, Point3D origin2, Vector3D vector2)
    {
      // Both lines vertical, or both horizontal, are parallel, so there is no single point.
      if (vector1.X == 0 && vector2.X == 0)
        return null;
      if (vector1.Y == 0 && vector2.Y == 0)
        return null;

      Point3D pointIntersection = new Point3D();
      double a1 = 0, b1 = 0, a2 = 0, b2 = 0;

      // Vector1 is vertical, so its x is fixed and the result is read off line 2.
      if (vector1.X == 0)
      {
        a2 = vector2.Y / vector2.X;
        b2 = origin2.Y - a2 * origin2.X;
        pointIntersection.X = origin1.X;
        pointIntersection.Y = a2 * pointIntersection.X + b2;
        return pointIntersection;
      }
      if (vector2.X == 0)
      {
        a1 = vector1.Y / vector1.X;
        b1 = origin1.Y - a1 * origin1.X;
        pointIntersection.X = origin2.X;
        pointIntersection.Y = a1 * pointIntersection.X + b1;
        return pointIntersection;
      }


      a1 = vector1.Y / vector1.X;
      b1 = origin1.Y - a1 * origin1.X;
      a2 = vector2.Y / vector2.X;
      b2 = origin2.Y - a2 * origin2.X;

      // if parralells
      if (a1 == a2)
        return null;

      // Z is left at 0 whatever the origins' Z.
      pointIntersection.X = (b2 - b1) / (a1 - a2);
      pointIntersection.Y = a1 * pointIntersection.X + b1;

      return pointIntersection;
    }

    /// <summary>
    /// Rotate a vector of angle angle according to a way.
    /// The way deterine the rotation sens.
    /// true: trigonometric way (i.e > 0).
    /// false: inverse trigonometric way (i.e < 0).
    /// </summary>
    public static Vector3D RotateVector(Vector3D vector, double angle, bool way)
    {
      Vector3D result = new Vector3D();

      double newAngle;
      //Trigonometric way
      if (way)
        newAngle = angle;
      //Inverse trigonometric way
      else
        newAngle = -angle;

      // The angle is in degrees.
      double c = Math.Cos(newAngle * (Constant.PI / 180));
      double s = Math.Sin(newAngle * (Constant.PI / 180));

      double resultX = vector.X * c - vector.Y * s;
      double resultY = vector.X * s + vector.Y * c;
      result.X = resultX;
      result.Y = resultY;
      result.Z = vector.Z;
      return result;
    }

    /// <summary>
    /// Computes the point ax+b intersection with another point (same y coeff a)
    /// </summary>
    /// <param name="pointVector">source of the vector</param>
    /// <param name="vector">the direction vector</param>
    /// <param name="pointSubject">point of intersection</param>
    public static Point3D GetIntersectPointWithVector(Point3D pointVector, Vector3D vector, Point3D pointSubject)
    {
      double x, y;
      x = 0;
      y = 0;
      double a, b, a2, b2;
      a = 0;

      if (vector.X != 0)
      {
        a = vector.Y / vector.X;
        b = pointVector.Y - a * pointVector.X;
        if (a != 0)
        {
          // Perpendicular slope through pointSubject, so the result is pointSubject's projection
          // onto the line.
          a2 = -1 / a;
          b2 = pointSubject.Y - a2 * pointSubject.X;
          x = (b2 - b) / (a - a2);
          y = a * x + b;
        }
        else
        {
          // Horizontal line. The projection keeps the line's Y and takes the subject's X.
          y = pointVector.Y;
          x = pointSubject.X;
        }
      }
      else
      {
        x = pointVector.X;
        y = pointSubject.Y;
      }
      return new Point3D(x, y, 0);
    }

    /// <summary>
    /// Computes the intersect between the vector and the circle centered 
    /// pointVector, passing by pointSource.
    /// </summary>
    /// <param name="pointSource">source of the circle</param>
    /// <param name="vector">the direction vector</param>
    /// <param name="pointVector">center of the circle</param>
    public static Point3D GetEqualIntersect(Point3D pointSource, Vector3D vector, Point3D pointVector)
    {
      double x, y;
      x = 0;
      y = 0;
      double a, b;
      a = 0;
      if (vector.X != 0)
      {
        a = vector.Y / vector.X;
        b = pointVector.Y - a * pointVector.X;
        if (a != 0)
        {
          // Points on the line equidistant from pointSource and pointVector satisfy |P−V|²=|P−S|²,
          // which is linear in x once y=ax+b.
          double up = Math.Pow(pointVector.X, 2.0) + Math.Pow(pointVector.Y, 2.0);
          up += -Math.Pow(pointSource.X, 2.0) - Math.Pow(pointSource.Y, 2.0);
          up += -2 * b * (pointVector.Y - pointSource.Y);
          double down = pointVector.X - pointSource.X;
          down += a * (pointVector.Y - pointSource.Y);
          down *= 2;
          // A zero denominator means no unique solution, so pointVector itself is returned.
          if (down != 0)
          {
            x = up / down;
            y = a * x + b;
          }
          else
          {
            x = pointVector.X;
            y = pointVector.Y;
          }
        }
        else
        {
          y = pointVector.Y;
          double upx = Math.Pow(pointVector.X, 2.0) + Math.Pow(pointVector.Y, 2.0);
          upx += -Math.Pow(pointSource.X, 2.0) - Math.Pow(pointSource.Y, 2.0);
          upx += -y * 2 * (pointVector.Y - pointSource.Y);
          double downx = 2 * (pointVector.X - pointSource.X);
          if (downx != 0)
          {
            x = upx / downx;
          }
          else
          {
            x = pointVector.X;
            y = pointVector.Y;
          }
        }
      }
      else
      {
        x = pointVector.X;
        double upy = Math.Pow(pointVector.X, 2.0) + Math.Pow(pointVector.Y, 2.0);
        upy += -Math.Pow(pointSource.X, 2.0) - Math.Pow(pointSource.Y, 2.0);
        upy += -x * 2 * (pointVector.X - pointSource.X);
        double downy = 2 * (pointVector.Y - pointSource.Y);
        if (downy != 0)
        {
          y = upy / downy;
        }
        else
        {
          x = pointVector.X;
          y = pointVector.Y;
        }
      }
      return new Point3D(x, y, 0);
    }

    //Calcul de la position du point d'arrivée d'un vecteur de longueur distance, en fonction du point de départ
    public static Point3D GetDestinationPoint(Point3D source,Vector3D direction, double length)  //direction -> vecteur normé
    {
      Point3D arrival = new Point3D();
      double lengthx;
      double lengthy;
      double angle;

      if (direction.X != 0)
      {
        // Atan only covers ±90 degrees, so the X-sign branch below restores the direction's
        // quadrant. The length of direction is ignored.
        angle = Math.Atan(direction.Y / direction.X);
        lengthx = length * Math.Cos(angle);
        lengthy = length * Math.Sin(angle);

        if (direction.X < 0)
        {
          arrival.X = source.X - lengthx;
          arrival.Y = source.Y - lengthy;
        }
        else
        {
          arrival.X = source.X + lengthx;
          arrival.Y = source.Y + lengthy;
        }
      }

      else
      {
        arrival.X = source.X;
        if (direction.Y != 0)
          arrival.Y = source.Y + length * Math.Abs(direction.Y) / direction.Y;
        else
          arrival.Y = source.Y;
      }

      return arrival;
    }

    //teste si un point appartient à un couloir frontal dont le premier point est l'origine
    public static bool IsInFrontCorridor(Point3D source, Vector3D direction, double width, Point3D intruder)
    {
      // Foot of the perpendicular from intruder onto the line of direction.
      Point3D pointSubject = GeometryTool.GetIntersectPointWithVector(source, direction, intruder);

      Vector3D vectorSubject1 = pointSubject - source;
      // Per-axis sign test that the foot lies ahead of source. A zero component passes either way.
      if (vectorSubject1.X * direction.X >= 0 && vectorSubject1.Y * direction.Y >= 0)
      {
        Vector3D vectorIntruder = intruder - source;
        // AngleBetween returns degrees. Cutting at 45 limits the corridor to a forward cone.
        double angle = Vector3D.AngleBetween(direction, vectorIntruder);
        if (angle < 45)
        {
          // The perpendicular distance to the centre line is compared with width itself, so the
          // full corridor spans twice width.
          if ((pointSubject - intruder).Length <= width)
            return true;

        }
      }
      return false;
    }
    #endregion


  }
}
