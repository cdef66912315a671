/*
 * Callback that receives a dependency count and a call when cooking ends.
 */
namespace GarleRen
{
    public interface OnCookedCallback
    {
      void SetDependencyCount(int count);
      void OnCookedEnd();
    }
}
