/*
 * Edit kinds with implicit values: None is 0 and ProbeBB is 1.
 */
namespace GarleRen
{
    public enum EditType
    {
      None,
      ProbeBB,
    }
}
