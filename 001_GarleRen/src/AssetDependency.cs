/*
 * Pairs two CAssetRef values as a child-parent link; the constructor takes the child first, then
 * the parent.
 */
namespace GarleRen 
{
    public class AssetDependency
    {
        public CAssetRef Child {get;set;}
        public CAssetRef Parent {get;set;}
    
        public AssetDependency(CAssetRef _child, CAssetRef _parent)
        {
            Child = _child;
            Parent = _parent;
        }
    }
}
