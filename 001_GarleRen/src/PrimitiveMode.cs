/*
 * Primitive categories as single bits: LIGHT is 1, SOUND is 2 and CSG is 4.
 */
namespace GarleRen
{
public enum PrimitiveMode
{
  LIGHT = 1 << 0,
  SOUND = 1 << 1,
  CSG   = 1 << 2,
  };
}
