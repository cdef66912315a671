/*
 * Init outcomes; SERVICE_IS_RUNNING shares the value 0 with NO_ERROR, so the two compare equal.
 */
namespace PrinoBex
{
    public enum InitResult
    {
        NO_ERROR = 0,
        SERVICE_COULD_NOT_START = 1,
        SERVER_CONNECTION_ERROR = 2,
        SERVICE_IS_RUNNING = 0,
    }
}
