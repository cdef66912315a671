/*
 * Extends AssetsFilter with a parent id and name, starting at 0 and an empty string. The copy
 * constructor copies base state through the AssetsFilter copy constructor, then both fields, and
 * Clone returns such a copy typed as object.
 */
namespace GarleRen
{
    public class ChildrenAssetsFilter : AssetsFilter
    {
        public int ParentID;
        public string ParentName;

        public ChildrenAssetsFilter()
            : base()
        {
            ParentID = 0;
            ParentName = "";
        }

        public ChildrenAssetsFilter(ChildrenAssetsFilter clone)
            : base((AssetsFilter)clone)
        {
            ParentID = clone.ParentID;
            ParentName = clone.ParentName;
        }

        public override object Clone()
        {
            return new ChildrenAssetsFilter(this);
        }
    }
}
