/*
 * Active gizmo handle: IDLE is 0, then rotation axes 1–3, plane translations 4–6, uniform scale 7,
 * axis translations 8–10 and axis scales 11–13.
 */
namespace GarleRen
{
public enum GizmoState
{
  IDLE       = 0,
  ROTATEX    = 1,
  ROTATEY    = 2,
  ROTATEZ    = 3,
  TRANSLATEYOZ = 4,
  TRANSLATEXOZ = 5,
  TRANSLATEXOY = 6,
  UNIFORMSCALE = 7,
  TRANSLATEX   = 8,
  TRANSLATEY   = 9,
  TRANSLATEZ   = 10,
  SCALEX       = 11,
  SCALEY       = 12,
  SCALEZ       = 13,
}
}
