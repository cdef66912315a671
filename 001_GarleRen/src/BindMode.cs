/*
 * Nested enum of fifteen bind modes, with NONE as 0.
 */
using System;

namespace GarleRen
{
public struct BindMode  
{
  public enum Type
  {
    /// <summary>
    /// Later members count up from 1 to 14 in the order declared, so reordering them changes the
    /// values that Viewport's bind calls send.
    /// </summary>
    NONE = 0,
    LINK_TO_CAM,
    CAM_LINKED,
    TRANSLATION,
    TRANSLATION_WITH_CAM,
    ROTATION,
    SCALE,
    AXISSCALE,
    SOCKET_TRANSLATION,
    SOCKET_TRANSLATION_WITH_CAM,
    SOCKET_ROTATION,
    SOCKET_SCALE,
    SOCKET_AXISSCALE,
    BONE_TRANSLATION,
    BONE_ROTATION,
  };
}
}
