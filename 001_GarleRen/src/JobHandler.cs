/*
 * Runs queued jobs one at a time on a single background StoppableThread and hands each to a shared
 * callback. Producers call AddJob from any thread. The thread function pops the head of the
 * ThreadSafeList queue and either passes it to Callback or, if its delay since creation has not
 * yet passed, appends it again at the tail. Callback must be set before Start, and Stop waits for
 * the thread to end.
 */
using System;
using System.Collections.Generic;

namespace GarleRen
{
    public class JobBase
    {
        /// <summary>
        /// Milliseconds that must pass after StartTime before the job is handed to the callback;
        /// zero or a negative value means run at once.
        /// </summary>
        private int m_iDelay = 0;
        public int Delay
        {
            get
            {
                return m_iDelay;
            }
            set
            {
                m_iDelay = value;
            }
        }

        /// <summary>
        /// Set when the job object is constructed, so the delay counts from creation rather than
        /// from when the job was queued.
        /// </summary>
        private DateTime m_dateStart = DateTime.Now;
        public DateTime StartTime
        {
            get
            {
                return m_dateStart;
            }
        }


    }

    public class JobHandler
    {
        public delegate void JobCallback(JobBase job);
        public JobCallback Callback
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        private ThreadSafeList<JobBase> m_jobsQueue = new ThreadSafeList<JobBase>();

        StoppableThread m_thread;
        private int m_iInterval = 100;
        public int Interval
        {
            get
            {
                return m_iInterval;
            }
            set
            {
                // A running thread gets the new interval immediately. Before Start the value is
                // only stored and is applied when the thread is created.
                if (m_thread != null)
                {
                    m_thread.Interval = value;
                }
                m_iInterval = value;
            }
        }

        public JobHandler(JobCallback callback = null, string name = "jobHandler")
        {
            Callback = callback;
            Name = name;
        }

        public void AddJob(JobBase job, bool bOnTop = false)
        {
            List<JobBase> jobsQueue = m_jobsQueue.Lock();
            if (bOnTop)
            {
                // Inserting at index 0 makes this job the next one popped.
                jobsQueue.Insert(0, job);
            }
            else
            {
                jobsQueue.Add(job);
            }
            m_jobsQueue.Unlock();
        }

        public void ClearJobs(Type jobType = null)
        {
            // The type test is exact, so instances of subclasses of jobType are kept; a null
            // jobType removes every queued job.
            m_jobsQueue.RemoveAll((JobBase o) => { return jobType == null || o.GetType() == jobType; }, true);
        }

        public void ClearJobs(Predicate<JobBase> match)
        {
            m_jobsQueue.RemoveAll(match, true);
        }

        public bool Start()
        {
            bool bThreadStarted = false;
            StoppableThread.ThreadFunctionParam threadFunc = null;
            // Without a callback no thread is created and false is returned.
            if (Callback != null)
            {
                bThreadStarted = true;
                if (threadFunc == null)
                {
                    threadFunc = (param) =>
                    {
                        // PopFirst returns null on an empty queue, so this run does nothing until
                        // a job arrives.
                        JobBase job = m_jobsQueue.PopFirst();
                        if (job != null)
                        {
                            bool triggerJob = false;
                            if (job.Delay > 0)
                            {
                                TimeSpan timeToJob = DateTime.Now - job.StartTime;
                                // The comparison is strict. With Delay 500, a job 300 ms old is
                                // requeued, one exactly 500 ms old still waits, and one 501 ms old
                                // runs.
                                triggerJob = job.Delay < (int)timeToJob.TotalMilliseconds;
                            }
                            else
                            {
                                triggerJob = true;
                            }

                            if (triggerJob)
                            {
                                // Callback is read on each run, so replacing it after Start
                                // affects later jobs; it executes on the worker thread.
                                Callback.Invoke(job);
                            }
                            else
                            {
                                // A job that is not yet due goes to the tail, behind jobs queued
                                // after it, so due jobs are not held up by waiting ones.
                                AddJob(job);
                            }
                        }
                        return true;
                    };

                }
                m_thread = new StoppableThread(threadFunc, Name);
                m_thread.Interval = m_iInterval;
                m_thread.Start();
            }
            return bThreadStarted;
        }

        public void Stop()
        {
            if (m_thread != null)
            {
                m_thread.StopAndWaitEnd(5);
            }
        }


    }
}
