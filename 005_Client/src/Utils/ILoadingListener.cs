/*
 * Declares a contract for starting, stopping and querying a waiting indicator, and an enum of
 * divisions.
 */
namespace Client.Utils
{
    public interface ILoadingListener
    {
        void StartWaiting();
        void StopWaiting();
        bool IsWaiting();
    }

    public enum TypeDivision
    {
        Undefined = 0,
        DIVISION_ALL,
        DIVISION_0,
        DIVISION_1,
        DIVISION_2,
        DIVISION_3,
        DIVISION_4,
        DIVISION_5,
        DIVISION_6,
        DIVISION_7
    }
}
