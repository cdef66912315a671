/*
 * Static clamp and linear-interpolation helpers for int, float and double values; each overload
 * stands alone and keeps no state.
 */
using System;

namespace GarleRen
{
  public class MathExt
  {
    public static System.Int32 Clamp(System.Int32 _minimum, System.Int32 _maximum, System.Int32 _value)
    {
      // The maximum test runs first, so when minimum exceeds maximum the minimum wins: Clamp(10,
      // 0, 5) becomes 0, then 10.
      if (_value > _maximum)
      {
        _value = _maximum;
      }
      if (_value < _minimum)
      {
        _value = _minimum;
      }
      return _value;
    }
    public static System.Single Clamp(System.Single _minimum, System.Single _maximum, System.Single _value)
    {
      if (_value > _maximum)
      {
        _value = _maximum;
      }
      if (_value < _minimum)
      {
        _value = _minimum;
      }
      return _value;
    }
    public static System.Double Clamp(System.Double _minimum, System.Double _maximum, System.Double _value)
    {
      if (_value > _maximum)
      {
        _value = _maximum;
      }
      if (_value < _minimum)
      {
        _value = _minimum;
      }
      return _value;
    }
    /// <summary>
    /// The percentage is not clamped, so values outside 0..1 extrapolate; Lerp(2, 6, 0.25) gives 2
    /// + 0.25 * 4 = 3.
    /// </summary>
    public static System.Single Lerp(System.Single _v0, System.Single _v1, System.Single _perc)
    {
      return _v0 + _perc * (_v1 - _v0);
    }
    public static System.Double Lerp(System.Double _v0, System.Double _v1, System.Double _perc)
    {
      return _v0 + _perc * (_v1 - _v0);
    }
  }
}
