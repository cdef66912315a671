/*
 * Platform values as single bits; PC starts at bit 1, so the value 1 names no platform.
 */
namespace GarleRen
{
    public enum AssetPlatform
    {
      PC   = 1 << 1,
      PS4  = 1 << 2,
      XONE = 1 << 3
    }
}
