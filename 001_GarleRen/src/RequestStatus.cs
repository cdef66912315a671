/*
 * Request states numbered 0 to 10; Done, Cooked and Failed each have a Q-suffixed counterpart at
 * 7, 8 and 9.
 */
namespace GarleRen
{
    public enum RequestStatus
    {
        Idle                = 0,
        Working             = 1,
        Done                = 2,
        DoneFromBuild       = 3,
        Cooked              = 4,
        CookedWithError     = 5,
        Failed              = 6,
        DoneQ               = 7,
        CookedQ             = 8,
        FailedQ             = 9,
        Aborted             = 10,
    }
}
