/*
 * Two modes with implicit values: WorldNode is 0 and PrefabSocket is 1.
 */
namespace GarleRen
{
    public enum CustomNodeMode
    {
        WorldNode,
        PrefabSocket
    }
}
