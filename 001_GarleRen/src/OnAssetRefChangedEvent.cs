/*
 * Delegate called with the previous asset reference and the new one.
 */
namespace GarleRen
{
    public delegate void OnAssetRefChangedEvent(CAssetRef oldRef, CAssetRef newRef);
}
