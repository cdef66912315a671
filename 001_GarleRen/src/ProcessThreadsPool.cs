/*
 * Keeps a list of StoppableThreads that all run the same function. It lets the caller grow or
 * shrink the number of workers and push a common interval to them. The Count setter adds started
 * threads, or removes threads from the front of the list, by the gap between the target and the
 * current number of non-paused threads. Stopping signals every thread before waiting on any.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarleRen
{
    public class ProcessThreadsPool
    {
        private List<StoppableThread> m_processThreads;
        StoppableThread.ThreadFunction m_func;

        public int Count
        {
            get
            {
                // Paused threads stay in the list but are not counted.
                return m_processThreads.FindAll(o => !o.Pause).Count;
            }
            set
            {
                // Example: with 2 active threads, setting 5 gives delta 3 and adds three started
                // threads, while setting 0 removes the first-listed thread twice.
                int delta = value - Count;
                bool? mode = null;
                if (delta > 0) mode = true;
                else if (delta < 0) mode = false;
                delta = Math.Abs(delta);

                if (mode != null)
                {
                    for (int i = 0; i < delta; ++i)
                    {
                        if (mode == true)
                            AddThread(true);
                        else
                            RemoveThread();
                    }
                }
            }
        }

        private string m_threadPrefix = "";
        private int m_interval = 5;

        public int Interval
        {
            get
            {
                return m_interval;
            }
            set
            {
                // The stored value is also applied to threads that AddThread creates later.
                m_interval = value;
                m_processThreads.ForEach(o => o.Interval = m_interval);
            }
        }

        public ProcessThreadsPool(StoppableThread.ThreadFunction func, string _threadprefix)
        {
            m_func = func;
            m_threadPrefix = _threadprefix;
            m_processThreads = new List<StoppableThread>();

        }

        public void StartThreads()
        {
            foreach (StoppableThread thread in m_processThreads)
            {
                thread.Start();
            }
        }

        public void StopAndWait(Func<bool> _OnFlagStoppedRaised = null)
        {
            foreach (StoppableThread thread in m_processThreads)
            {
                // Every thread gets its stop signal before any wait begins, so they wind down
                // together rather than one after another. The optional callback runs between the
                // signals and the waits, and its return value is ignored.
                thread.Stop();
            }
            if (_OnFlagStoppedRaised != null)
            {
                _OnFlagStoppedRaised();
            }

            foreach (StoppableThread thread in m_processThreads)
            {
                thread.StopAndWaitEnd(5);
            }
        }

        public void Stop()
        {
            foreach (StoppableThread thread in m_processThreads)
            {
                thread.StopNoWait();
            }
        }

        private StoppableThread AddThread(bool start = false)
        {
            // Names use the current list size as a suffix; for example, prefix "Conv" gives
            // "ConvProcessThread_0" for the first thread.
            StoppableThread newtrhead = new StoppableThread(m_func, string.Format("{0}ProcessThread_{1}", m_threadPrefix, m_processThreads.Count));
            m_processThreads.Add(newtrhead);
            newtrhead.Interval = m_interval;
            if (start)
            {
                newtrhead.Start();
            }
            return newtrhead;
        }

        private void RemoveThread()
        {
            StoppableThread thread = m_processThreads.FirstOrDefault();
            if (thread != null)
            {
                m_processThreads.Remove(thread);
                // The removed thread is only signalled, not awaited, so it may still be finishing
                // its current call after it leaves the pool.
                thread.StopNoWait();
            }
        }

        public void SleepFor(int sleepTime)
        {
            m_processThreads.ForEach(thread =>
            {
                thread.SleepFor(sleepTime);
            });
        }

    }
}
