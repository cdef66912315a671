/*
 * Shapes of RPC primitives: SPHERE is 0 and CUBE is 1.
 */
namespace GarleRen.RPC
{
    public enum PrimitiveType
    {
        SPHERE,
        CUBE,
    }
}
