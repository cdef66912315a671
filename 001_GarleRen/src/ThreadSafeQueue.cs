/*
 * Guards a FIFO Queue<T> with one Mutex for producer and consumer threads. Enqueue, Dequeue, Count
 * and Clear each hold the lock for their own step. Lock hands out the inner queue for a longer
 * sequence, which must end with Unlock on the same thread. Dequeue can first drop duplicate items
 * within the same locked step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GarleRen
{
    public class ThreadSafeQueue<T>
    {
        Queue<T> m_queue;
        Mutex m_queueMutex;

        public int Count
        {
            get
            {
                int val = 0;
                m_queueMutex.WaitOne();
                val = m_queue.Count;
                m_queueMutex.ReleaseMutex();
                return val;
            }
        }

        public Queue<T> Lock(int timeout = 0)
        {
            bool bWait = false;
            // A timeout of 0 means wait without limit, not an immediate try. Any other value waits
            // that many milliseconds and returns null if the lock was not obtained, in which case
            // Unlock must not be called.
            if (timeout == 0)
            {
                bWait = m_queueMutex.WaitOne();
            }
            else
            {
                bWait = m_queueMutex.WaitOne(timeout);
            }
            if (!bWait)
            {
                return null;
            }
            return m_queue;
        }

        public void Unlock()
        {
            m_queueMutex.ReleaseMutex();
        }

        public ThreadSafeQueue()
        {
            m_queueMutex = new Mutex();
            m_queue = new Queue<T>();
        }

        public void Enqueue(T _iem)
        {
            m_queueMutex.WaitOne();
            m_queue.Enqueue(_iem);
            m_queueMutex.ReleaseMutex();
        }

        public void Clear()
        {
            m_queueMutex.WaitOne();
            m_queue.Clear();
            m_queueMutex.ReleaseMutex();
        }

        public T Dequeue(bool bAppplyDistinct = false)
        {
            // The count is read while holding the lock, so no other thread can empty the queue
            // before Dequeue runs.
            m_queueMutex.WaitOne();
            if (m_queue.Count > 0)
            {
                if (bAppplyDistinct)
                {
                    // Distinct is called with false because the lock is already held here.
                    // Example: A, B, A, C becomes A, B, C, and A is returned.
                    Distinct(false);
                }
                T res = m_queue.Dequeue();
                m_queueMutex.ReleaseMutex();
                return res;
            }
            m_queueMutex.ReleaseMutex();
            return default(T);
        }

        private void Distinct(bool bLock=true)
        {
            if (bLock)
            {
                m_queueMutex.WaitOne();
            }
            // LINQ Distinct keeps the first occurrence of each item in order, so the relative
            // queue order survives; equality is T's default.
            List<T> distinct = m_queue.ToList().Distinct().ToList();
            m_queue.Clear();
            distinct.ForEach(o => { m_queue.Enqueue(o); });
            if (bLock)
            {
                m_queueMutex.ReleaseMutex();
            }
        }

        public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter, bool bAskLock = true)
        {
            List<TOutput> res = new List<TOutput>();
            if (bAskLock)
            {
                m_queueMutex.WaitOne();
            }
            // ToList copies the queue in dequeue order, so the converter sees the oldest items
            // first.
            res = m_queue.ToList().ConvertAll<TOutput>(converter);
            if (bAskLock)
            {
                m_queueMutex.ReleaseMutex();
            }
            return res;
        }
    }
}
