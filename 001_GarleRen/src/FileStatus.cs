/*
 * Per-file status values, from Unmodified (0) to Engine (5).
 */
namespace GarleRen
{
    public enum FileStatus
    {
        Unmodified = 0,
        Add = 1,
        Deleted = 2,
        Modified = 3,
        Unversioned = 4,
        Engine = 5,
    };
}
