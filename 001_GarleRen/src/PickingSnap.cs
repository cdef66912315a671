/*
 * Snap flags, one bit each: world axes use bits 0–2 and ground axes use bits 3–5.
 */
namespace GarleRen
{
    public enum PickingSnap
    {
      SNAP_WORLD_X   = 1 << 0,
      SNAP_WORLD_Y   = 1 << 1,
      SNAP_WORLD_Z   = 1 << 2,
      SNAP_GROUND_X   = 1 << 3,
      SNAP_GROUND_Y   = 1 << 4,
      SNAP_GROUND_Z   = 1 << 5,
    }
}
