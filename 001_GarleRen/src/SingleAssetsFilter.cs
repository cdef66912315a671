/*
 * Extends AssetsFilter with a Guid id and a name, starting at Guid.Empty and an empty string, and
 * also declares ICloneable. Clone builds a copy through the copy constructor, which copies base
 * state first and then both fields.
 */
using System;
namespace GarleRen
{
    public class SingleAssetsFilter : AssetsFilter, ICloneable
    {
        public Guid AsseId;
        public string AsseName;

        public SingleAssetsFilter() : base()
        {
            AsseId = Guid.Empty;
            AsseName = "";
        }

        public SingleAssetsFilter(SingleAssetsFilter clone) :
            base((AssetsFilter)clone)
        {
            AsseId = clone.AsseId;
            AsseName = clone.AsseName;
        }

        public override object Clone()
        {
            return new SingleAssetsFilter(this);
        }
    }
}
