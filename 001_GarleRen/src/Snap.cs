/*
 * Snap kinds: rotation is 0, translation is 1 and scale is 2.
 */
namespace GarleRen
{
    public enum Snap
    {
      ROTATION    = 0,
      TRANSLATION = 1,
      SCALE       = 2,
    }
}
