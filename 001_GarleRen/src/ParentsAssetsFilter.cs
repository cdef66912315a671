/*
 * Extends AssetsFilter with a child id and name, starting at 0 and an empty string. The copy
 * constructor copies base state through the AssetsFilter copy constructor, then both fields, and
 * Clone returns such a copy typed as object.
 */
namespace GarleRen
{
    public class ParentsAssetsFilter : AssetsFilter
    {
        public int ChildID;
        public string ChildName;

        public ParentsAssetsFilter()
            : base()
        {
            ChildID = 0;
            ChildName = "";
        }

        public ParentsAssetsFilter(ParentsAssetsFilter clone)
            : base((AssetsFilter)clone)
        {
            ChildID = clone.ChildID;
            ChildName = clone.ChildName;
        }

        public override object Clone()
        {
            return new ParentsAssetsFilter(this);
        }
    }
}
