/*
 * Lock, with a timeout that defaults to 0, yields a ThreadUnsafeValue, and Unlock pairs with it.
 */
namespace GarleRen
{
    public interface IThreadSafeValue<T>
    {
        ThreadUnsafeValue<T> Lock(int timeout = 0);
        void Unlock();
    }
}
