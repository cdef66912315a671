using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;
using SimulationServer.Utils;
using SimulationServer.Randomize;

namespace SimulationServer.Simulation.Formula
{
  /// <summary>
  /// Defines physic equations and constants.
  /// All is in SI unit (m, J, ... etc)
  /// </summary>
  public class Physic
  {
    #region Utils

    /// <summary>
    /// Calcule la valeur d'une caractéristique d'un joueur par interpolation linéaire
    /// </summary>
    /// <param name="minValue">Valeur minimale de la caractéristique</param>
    /// <param name="maxValue">Valeur maximale de la caractéristique</param>
    /// <param name="minCharac">Valeur maximale de la characteristique</param>
    /// <param name="maxCharac">Valeur minimale de la charactéristique</param>
    /// <param name="characValue">Valeur de la characteristique du joueur</param>
    /// <returns>Valeur de la caractéristique</returns>
    public static float GetValueWithLinearInterpolation(float minValue,float maxValue,float minCharac,float maxCharac,float characValue)
    {
      // Line through (minCharac, minValue) and (maxCharac, maxValue), evaluated at characValue.
      // Inputs outside the range extrapolate rather than clamp, and equal minCharac and maxCharac
      // divide by zero. Example: 10→1, 99→2 gives 1 + (54.5-10)/89 = 1.5 at 54.5.
      return (maxValue-minValue)/(maxCharac-minCharac)*characValue+(minValue*maxCharac-maxValue*minCharac)/(maxCharac-minCharac);
    }
    #endregion

    #region Caracteristics

    /// <summary>
    /// Gravity constant on the earth.
    /// </summary>
    public static readonly float Gravity = 9.8f;

    /// <summary>
    /// Launch angle in radians, 60 degrees.
    /// </summary>
    public static readonly float PuntAngle = Constant.PI/3;

    public static readonly float KickOffAngle = PuntAngle;

    /// <summary>
    /// Field goal launch angle in radians, 45 degrees. It is also the starting angle of
    /// GetFieldGoalAngle's search.
    /// </summary>
    public static readonly float FieldGoalAngle = Constant.PI/4;

    /// <summary>
    /// Height in metres the ball must clear at the target distance in the field goal formulas.
    /// </summary>
    public static readonly float FieldGoalHeight = 3.3f;

    /// <summary>
    /// Seconds over 40 yards at characteristic 99, from which Speed_99 is derived.
    /// </summary>
    public static readonly float SpeedTime_99 = 4.708f;

    /// <summary>
    /// Seconds over 40 yards at characteristic 10. It is slower, so Speed_10 is lower than
    /// Speed_99.
    /// </summary>
    public static readonly float SpeedTime_10 = 6.27f;

    /// <summary>
    /// Gets the speed value at characteristic 99
    /// </summary>
    public static readonly float Speed_99 = Tools.YardToMeter(40) / SpeedTime_99;

    /// <summary>
    /// Gets the speed value at characteristic 10
    /// </summary>
    public static readonly float Speed_10 = Tools.YardToMeter(40) / SpeedTime_10;

    /// <summary>
    /// Gets the acceleration value at characteristic 99, 
    /// unit : m⋅s−2 (after 4 parabolic secondes under the previous assumptions)
    /// </summary>
    public static readonly float Acceleration_99 = 1.562f;

    /// <summary>
    /// Gets the acceleration value at characteristic 10
    /// unit: m⋅s−2
    /// </summary>
    public static readonly float Acceleration_10 = 2.167f;

    /// <summary>
    /// Height at characteristic 99.
    /// unit: m 
    /// </summary>
    public static readonly float Height_99 = 2.07f;

    /// <summary>
    /// Height at characteristic 15.
    /// unit: m 
    /// </summary>
    public static readonly float Height_15 = 1.68f;
    // The weights of the lightest (10) and heaviest (99) ratings, in kilograms, and the units
    // the draft list shows heights and weights in.
    public static readonly float Weight_99 = 160f;
    public static readonly float Weight_10 = 70f;
    public static readonly float OneMeterInFeet = 3.28084f;
    public static readonly float OneKiloInPounds = 2.20462f;

    /// <summary>
    /// Spring at characteristic 99.
    /// unit: m
    /// </summary>
    public static readonly float Spring_99 = Tools.InchToMeter(43.5f);

    /// <summary>
    /// Spring at characteristic 10.
    /// unit: m
    /// </summary>
    public static readonly float Spring_10 = Tools.InchToMeter(19.5f);

    /// <summary>
    /// Bounds for deflection strength. They are not read anywhere in this class.
    /// </summary>
    public static readonly float MinDeflectForce = 5;

    public static readonly float MaxDeflectForce = 10;

    /// <summary>
    /// Cached third, used by the movement-time formulas.
    /// </summary>
    private static readonly float _1div3 = 1.0f/3;

    #endregion


    #region Speed

    /// <summary>
    /// Calcul speed from characteristic with a linear interpolation
    /// </summary>
    /// <param name="characSpeed">Player speed characteristic</param>
    /// <returns>Speed</returns>
    public static float GetSpeedFromCharac(float characSpeed)
    {
      // Characteristic 10 maps to about 7.8 m/s and 99 to about 7.8*6.27/4.708 ≈ 7.8*1.33; ratings
      // outside 10..99 extrapolate linearly.
      return GetValueWithLinearInterpolation(Physic.Speed_10,Physic.Speed_99,10,99,characSpeed);
    }

    /// <summary>
    /// The lower characteristic is mapped to the higher acceleration, so the result falls as the
    /// rating rises.
    /// </summary>
    public static float GetAccelerationFromCharac(float characAcceleration)
    {
      return GetValueWithLinearInterpolation(Physic.Acceleration_10, Physic.Acceleration_99, 10, 99, characAcceleration);
    }

    /// <summary>
    /// Interpolates between characteristic 15 and 99, unlike the other ratings, which start at 10.
    /// </summary>
    public static float GetHeightFromCharac(float characAcceleration)
    { 
      return GetValueWithLinearInterpolation(Physic.Height_15, Physic.Height_99, 15, 99, characAcceleration);
    }

    public static float GetSpringFromCharac(float characSpring)
    {
      return GetValueWithLinearInterpolation(Spring_10,Spring_99,10,99,characSpring);
    }

    /// <summary>
    /// Time constant of the speed curve, from the average speed over the first 10 yards relative to
    /// top speed. A zero t10yards or v40yards divides by zero.
    /// </summary>
    public static float GetTau(float t10yards, float v40yards)
    {
      float v = Tools.YardToMeter(10)/t10yards ;
      return t10yards*0.85f/(3*(v/v40yards));
    }

    /// <summary>
    /// Use the law define by Game Plan
    /// </summary>
    public static float GetMovementTime(float t10yards, float v40yards, float vCurrent)
    {
      // Inverts v = V - V/(1+3(t/tau)^2) to find the time already spent reaching vCurrent.
      // vCurrent equal to v40yards divides by zero, and negative values under the root are clamped
      // to 0.
      float tau = GetTau(t10yards, v40yards);
      float _x = _1div3*(v40yards/(v40yards-vCurrent))-_1div3;
      return tau*(float)Math.Sqrt(Math.Max(0,_x));
    }

    /// <summary>
    /// Same as the other overload, but takes a precomputed tau and does not use t10yards.
    /// </summary>
    public static float GetMovementTime(float tau, float t10yards, float v40yards, float vCurrent)
    {
      float _x = _1div3*(v40yards/(v40yards-vCurrent))-_1div3;
      return tau*(float)Math.Sqrt(Math.Max(0,_x));
    }

    /// <summary>
    /// Use the law define by Game Plan
    /// </summary>
    public static float GetMovementSpeed(float t10yards, float v40yards, float vCurrent, float tElapsed)
    {
      float tau = GetTau(t10yards, v40yards);
      // Clamped to top speed so the inverse formula gets a valid input.
      float vert = Math.Min(vCurrent,v40yards);
      float _t0 = GetMovementTime(tau, t10yards, v40yards, vert);
      // Advances along the curve from the time at which the runner already had vCurrent. It does
      // not restart from rest.
      float _t = _t0+tElapsed;
      // Tends to v40yards as time grows and equals 0 at t=0. Example: t=tau gives V - V/4 = 0.75V.
      float _v = v40yards-v40yards/(1+3*(_t/tau).Square());
      return _v;
    }
    
    /// <summary>
    /// Renvoi le temps acquis pour parcourir une longueur avec un pas de temps delta
    /// </summary>
    /// <param name="t10yards">temps à 10 yards</param>
    /// <param name="v40yards">vitesse à 40 yards</param>
    /// <param name="dLength">longueur à parcourir</param>
    /// <param name="tDelta">delta de temps</param>
    /// <param name="currentSpeed">vitesse initiale</param>
    /// <returns>temps pour parcourir la longueur dLength</returns>
    public static float GetTimeAtLength(float t10yards,float v40yards,float dLength,float tDelta,float currentSpeed)
    {
      float t = 0;
      // Distance grows by the speed of the previous step. The result is a multiple of tDelta, and
      // currentSpeed 0 with a rising curve is still needed to end the loop.
      for (float d=0; d < dLength; d += currentSpeed * tDelta )
      {
        t += tDelta;
        // Each step advances the speed curve by tDelta from the current speed.
        currentSpeed = Physic.GetMovementSpeed(t10yards, v40yards, currentSpeed, tDelta);
      }
      return t;
    }

    public static Point3D GetPositionAtTime( float t10yards,
                                             float v40yards,
                                             float time,
                                             float deltaTime,
                                             float currentSpeed,
                                             Point3D currentPos,
                                             Vector3D currentDir)
    {
      float t = 0;
      // Overshoots to the next multiple of deltaTime. A deltaTime of 0 or less never ends the
      // loop.
      while (t < time)
      {
        t += deltaTime;
        currentSpeed = Physic.GetMovementSpeed(t10yards, v40yards, currentSpeed, deltaTime);
        // Moves along currentDir without normalizing it, so its length scales the distance.
        currentPos += currentDir * currentSpeed * deltaTime;
      }
      return currentPos;
    }

    
    #endregion

    #region Pass

    /// <summary>
    /// Returns the angle of the pass depending on the distance of the pass and the speed.
    /// Try to keep lowest elevation pass.
    /// </summary>
    /// <param name="distance">Distance of the pass.</param>
    /// <param name="speed">Speed of the pass.</param>
    public static float GetPassAngle(float distance, float speed)
    {
      // The lower of the two range-equation solutions, R = v²sin(2θ)/g. When the distance is out
      // of reach, the sine is capped at 1, giving 45 degrees and a pass that falls short.
      return 0.5f*(float)Math.Asin(Math.Min(1,Gravity*distance/(speed*speed)));
    }

    /// <summary>
    /// Returns the total time of the pass.
    /// </summary>
    public static float GetPassTime(float angle, float speed)
    {
      // Flight time back to launch height. Z is up here.
      return 2*speed*(float)Math.Sin(angle) / Gravity;
    }

    public static Point3D GetPassBallPosition(Vector3D vInit, Point3D pInit, float time)
    {
      double x = vInit.X * time + pInit.X;
      double y = vInit.Y * time + pInit.Y;
      // Z is vertical, and gravity pulls it down over time.
      double z = vInit.Z * time + pInit.Z - (0.5) * Gravity * (time * time);
      return new Point3D(x, y, z);
    }

    public static Point3D GetPassBallPosition(Vector3D vInit, Point3D pInit,List < BallData.Deflection > deflections, float time)
    {
      double x = vInit.X * time + pInit.X;
      double y = vInit.Y * time + pInit.Y;
      double z = vInit.Z * time + pInit.Z - (0.5) * Gravity * (time * time);

      foreach (BallData.Deflection d in deflections)
      {
        // Each deflection adds a constant velocity from its startTime onward. Before startTime it
        // has no effect.
        double _t = Math.Max(0, time - d.startTime);
        x += d.direction.X * _t;
        y += d.direction.Y * _t;
        z += d.direction.Z * _t;
      }

      return new Point3D(x, y, z);
    }

    public static Vector3D GetPassSpeedVector(Vector3D directionXY, float angle, float speed)
    {
      // Only the XY components are used, so any Z in directionXY is dropped. Normalize operates on
      // the by-value copy.
      directionXY.Normalize();
      double x =  Math.Cos(angle ) * directionXY.X;
      double y =  Math.Cos(angle ) * directionXY.Y;
      double z =  Math.Sin(angle );
      Vector3D vf = new Vector3D(x, y, z);
      // Renormalised because a direction with a Z part makes the XY length less than 1.
      vf.Normalize();
      return (speed * vf);
    }

    public static float GetPassMaxDistance(float speed,float zInit)
    {
      // A 45 degree launch gives the greatest range on flat ground.
      float angle = Constant.PI/4;
      float time = GetPassTime(angle, speed);
      Point3D pInt = new Point3D(0,0,zInit);
      Vector3D vInt = GetPassSpeedVector(new Vector3D(1,0,0),angle,speed);
      // The time covers a landing back at zInit, so X is the range v²/g regardless of zInit.
      return (float)GetPassBallPosition(vInt,pInt,time).X;
    }
    #endregion


    public static float GetKickSpeed(float dist, float time)
    {
      // Launch speed that covers dist horizontally in exactly time and returns to the same height:
      // sqrt((g t²/2)² + dist²)/t.
      return (float)Math.Pow( Physic.Gravity*Physic.Gravity*Math.Pow(time,4)+4*(dist*dist), (float)0.5)/( 2*time) ;
    }

    public static float GetKickTime(float dist, float angle)
    {
      // Time for a level trajectory at this angle to travel dist: t² = 2 d tanθ / g.
      return (float)Math.Pow(2*dist*Math.Tan(angle)/Gravity,0.5);
    }

    public static float GetFieldGoalTime(float dist, float angle)
    {
      // Like GetKickTime, but the ball lands FieldGoalHeight higher. When dist·tanθ is below that
      // height the root is NaN.
      return (float)Math.Pow(2*(dist*Math.Tan(angle)-FieldGoalHeight)/Gravity,0.5);
    }

    public static Point3D DistortPoint ( Point3D point, float distance, Rand rand)
    {
      // Direction in 15 degree steps, PI/12 each. Whether 24 is reachable depends on RandClamped's
      // bounds.
      float angle = rand.RandClamped(0, 24) * (Constant.PI / 12);
      Vector3D dist = new Vector3D(distance * Math.Cos(angle), distance * Math.Sin(angle), 0);
      point = point + dist;
      return point;
    }

    public static Point3D DistortPoint(Point3D point, int minRadius, int maxRadius, Rand rand)
    {
      // Defaults to the full circle of 15 degree steps.
      return DistortPoint(point, minRadius, maxRadius, rand, 0, 24);
    }

    
    public static Point3D DistortPoint(Point3D point, int minRadius, int maxRadius, Rand rand, int minRand, int maxRand)
    {
      // Radius in 0.1 m steps between the integer bounds.
      float distance = rand.RandClamped(minRadius * 10, maxRadius * 10) / 10.0f;
      return DistortPoint(point, distance, rand, minRand, maxRand);
    }

    public static Point3D DistortPoint(Point3D point, float distance, Rand rand, int minRand, int maxRand)
    {
      float angle = rand.RandClamped(minRand, maxRand) * (Constant.PI / 12);
      Vector3D dist = new Vector3D(distance * Math.Cos(angle), distance * Math.Sin(angle), 0);
      point = point + dist;
      return point;
    }

    public static Point3D DistortPoint(Point3D point, Vector3D direction, float minRadius, float maxRadius, Rand rand, int minRand, int maxRand)
    {
      // Calcul d'une distance entre les deux bornes valides
      // minRadius et maxRadius stockent des distances de 0.1 m
      float distance = rand.RandClamped((int)(minRadius*10),(int)((maxRadius+1)*10)) / 10.0f;
      return DistortPoint(point, direction, distance, rand, minRand, maxRand);
    }

    public static Point3D DistortPoint(Point3D point, Vector3D direction, float dist, Rand rand, int minRand, int maxRand)
    {
      float angle = rand.RandClamped(minRand, maxRand) * (Constant.PI / 12);
      Vector3D temp = new Vector3D();
      // Rotates direction about Z by angle. The offset length is dist times the length of
      // direction, and Z is dropped.
      temp.X = direction.X * Math.Cos(angle) - direction.Y * Math.Sin(angle);
      temp.Y = direction.X * Math.Sin(angle) + direction.Y * Math.Cos(angle);
      point = point + temp * dist;
      return point;
    }

    /// <summary>
    /// Gets the axis of rotation for deflection.
    /// Axis is on XY, in the way of the +90° of the direction (wrt Z axis)
    /// vector.
    /// </summary>
    private static Vector3D GetAxisOfRotationForDeflection(Vector3D direction)
    {
      // Find the perpendicular direction in XY plan.
      Vector3D vPerp = new Vector3D();
      // Perpendicular in XY, 90 degrees counter-clockwise.
      vPerp.X = -direction.Y;
      vPerp.Y = direction.X;
      // Get the normal to the desired plan (crossproduct)
      Vector3D axe = Vector3D.CrossProduct(direction, vPerp);
      // Direction × its XY perpendicular. It is zero for a purely vertical direction, which gives
      // no usable rotation axis.
      return axe;
    }

    /// <summary>
    /// Deflect the ball, after the point point given.
    /// </summary>
    /// <param name="point">Deflect point</param>
    /// <param name="direction">Incoming direction</param>
    /// <returns>The new direction</returns>
    public static Vector3D DeflectVector(Point3D point, Vector3D direction, float minRadius, float maxRadius, Rand rand)
    {
      Vector3D axe = GetAxisOfRotationForDeflection(direction);

      // Random choice
      int turns = rand.RandClamped(0, 360);
      // Magnitude of the new vector in 0.01 steps. The incoming direction's length also multiplies
      // it.
      float length = rand.RandClamped((int)(minRadius * 100), (int)(maxRadius * 100)) / 100.0f;

      // Make a quaternion rotation around axe, of angle "turns" degree.
      Quaternion q = new Quaternion(axe, turns);

      Matrix3D mR = Matrix3D.Identity;
      // Apply the rotation to the rotate vector
      mR.Rotate(q);

      // Multiplying by the rotation matrix keeps direction's length.
      Vector3D deflectVector = Vector3D.Multiply(direction, mR);
      return deflectVector * length;
    }

    /// <summary>
    /// Gets the FieldGoal max speed.
    /// Cette formule répond à l'équation X = max(  f(theta)v^2t[v]  ).
    /// Avec theta=FieldGoalAngle, v la vitesse, et t le temps de l'envoi du ballon (réglé à l'aide de la vitesse).
    /// X est donc le lancer le plus long.
    /// </summary>
    /// <param name="maxDistance">Max distance of kick (in meter)</param>
    public static float GetFieldGoalMaxSpeed(float maxDistance)
    {
      // Solves d·tanθ − g d²/(2v²cos²θ) = H for v. At 45 degrees sin² equals cos², so the sine
      // works as the cosine.
      float vspeed = (0.5f * Gravity * (maxDistance * maxDistance));
      float sinFGA = (float)Math.Sin(FieldGoalAngle);
      // Gives NaN or infinity when maxDistance·tanθ is at or below FieldGoalHeight.
      vspeed /= (maxDistance * (float)Math.Tan(FieldGoalAngle) - FieldGoalHeight) * (sinFGA * sinFGA);
      return (float)Math.Pow(vspeed, 0.5);
    }

    /// <summary>
    /// Gets the FieldGoal angle.
    /// Returns a FieldGoal angle for the given speed.
    /// First angle is FieldGoalAngle, and it will increase.
    /// </summary>
    /// <param name="speed">Speed of the ball.</param>
    /// <param name="distance">Distance to target (ball->goalpost's height)</param>
    public static float GetFieldGoalAngle(float speed, float distance)
    {
      float height = 0;
      float tmpAngle = FieldGoalAngle;

      // Steps up 15 degrees until the ball clears FieldGoalHeight at distance, or the angle
      // reaches vertical.
      while (height < FieldGoalHeight && tmpAngle < Constant.PI / 2)
      {
        float time = distance / (speed * (float)Math.Cos(tmpAngle));
        height = (speed * (float)Math.Sin(tmpAngle) * time - (1.0f / 2) * Gravity * time * time);
        // The angle is incremented only after a failed test, so the value returned is the angle
        // that cleared. It returns PI/2 or more when no angle cleared.
        if (height < FieldGoalHeight)
          tmpAngle += Constant.PI / 12;
      }

      return tmpAngle; 
    }
  }
}
