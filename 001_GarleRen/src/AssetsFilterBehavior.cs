/*
 * Five exclusive filter modes numbered 0 to 4: single entry, parents, children, user locks and
 * filtered.
 */
namespace GarleRen
{
    public enum AssetsFilterBehavior
    {
      SINGLE_ENTRY = 0,
      PARENTS      = 1,
      CHILDREN     = 2,
      USER_LOCKS   = 3,
      FILTERED     = 4,
    }
}
