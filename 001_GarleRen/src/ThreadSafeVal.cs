/*
 * Holds a single value behind a Mutex, with locked reads and writes through Value. Lock gives a
 * longer locked section and returns a ThreadUnsafeValue view. That view reads and writes the
 * stored field without locking, so it is only correct between Lock and Unlock on the owning
 * thread. AtomicAdd uses such a section to read, change and write a uint counter as one step.
 */
using System;
using System.Threading;

namespace GarleRen
{
    public class ThreadUnsafeValue<T>
    {
        ThreadSafeVal<T> m_tsValue;

        public T Value
        {
            get
            {
                return m_tsValue.UnsafeValue;
            }
            set
            {
                m_tsValue.UnsafeValue = value;
            }
        }

        public ThreadUnsafeValue(ThreadSafeVal<T> tsValue)
        {
            m_tsValue = tsValue;
        }
    }

    public class ThreadSafeVal<T> : IThreadSafeValue<T>
    {
        Mutex m_setValMutex;
        T m_value;

        internal T UnsafeValue
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        public T Value
        {
            get
            {
                m_setValMutex.WaitOne();
                T val = m_value;
                m_setValMutex.ReleaseMutex();
                return val;
            }
            set
            {
                m_setValMutex.WaitOne();
                m_value = value;
                m_setValMutex.ReleaseMutex();
            }
        }

        public ThreadSafeVal(T _val)
        {
            m_setValMutex = new Mutex(false);
            m_value = _val;

        }


        public ThreadUnsafeValue<T> Lock(int timeout = 0)
        {
            ThreadUnsafeValue<T> output = null;
            // default

            if (timeout == 0)
            {
                // Timeout 0 waits without limit. A positive timeout that expires returns null and
                // leaves the mutex unowned.
                m_setValMutex.WaitOne();
                output = new ThreadUnsafeValue<T>(this);
            }
            else if (m_setValMutex.WaitOne(timeout))
            {
                output = new ThreadUnsafeValue<T>(this);
            }
            return output;
        }

        public void Unlock()
        {
            m_setValMutex.ReleaseMutex();
        }

        public static uint AtomicAdd(ThreadSafeVal<uint> value, int delta)
        {
            var lockVal = value.Lock();
            uint val = lockVal.Value;
            // The magnitude of delta is added or subtracted. uint arithmetic wraps in an unchecked
            // context, so a value of 2 with delta -5 gives 4294967293.
            uint absDelta = (uint)Math.Abs(delta);
            if (delta > 0)
            {
                val += absDelta;
            }
            else
            {
                val -= absDelta;
            }
            lockVal.Value = val;
            value.Unlock();

            return val;
        }
    }
}
