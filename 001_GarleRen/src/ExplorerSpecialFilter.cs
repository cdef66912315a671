/*
 * Filter flags for an explorer view; values are combined with OR and tested with AND, and None (0)
 * sets no bit.
 */
namespace GarleRen
{
    public enum ExplorerSpecialFilter
    {
        None                 = 0,
        NotReferenced        = 1 << 0,
        /// <summary>
        /// Bit 1 (value 2) is skipped, so DistinctParams is 4.
        /// </summary>
        DistinctParams       = 1 << 2,
        HideSurfaceShaders   = 1 << 3,
        FileNotInDisk        = 1 << 4,
        NotEngineType        = 1 << 5,
        Recursive            = 1 << 6,
        Dirty                = 1 << 7,
        Cooked               = 1 << 8,
        Add                  = 1 << 9,
        Modified             = 1 << 10,
        DependenciesBroken   = 1 << 11,
    }
}
