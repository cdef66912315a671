/*
 * Runs a delegate repeatedly on a dedicated named thread, waiting Interval milliseconds between
 * calls. The loop ends when the delegate returns false, after the first call when callOnce is set,
 * or when a stop is requested. Two AutoResetEvents let other threads cut waits short: m_stopevnt
 * ends the interval and SleepFor waits, and m_awaken wakes a paused loop. Start adds the instance
 * to a static list, and StopAndWaitEnd or StopNoWait removes it. ThreadEnded is signaled when the
 * loop exits without an exception, and StopAndWaitEnd polls it.
 */
using System;

using System.Threading;
using System.Windows.Threading;


namespace GarleRen
{
    public class StoppableThread
    {
        // Tous les threads démarrés par le programme
        private static System.Collections.Generic.List<StoppableThread> s_runningThreads = new System.Collections.Generic.List<StoppableThread>();
        public static System.Collections.Generic.IEnumerable<StoppableThread> RunningThreads
        {
            get
            {
                return s_runningThreads;
            }
        }

        /// <summary>
        /// The returned bool tells the loop whether to continue: false ends the thread after that
        /// call.
        /// </summary>
        public delegate bool    ThreadFunction();
        public delegate bool    ThreadFunctionParam(object[] _params = null);

        private Thread          m_thread { get; set; }

        /// <summary>
        /// An AutoResetEvent that is Set with no thread waiting stays signaled, so the next WaitOne
        /// on it returns immediately and resets it.
        /// </summary>
        private AutoResetEvent  m_awaken    = new AutoResetEvent(false);
        private AutoResetEvent  m_stopevnt  = new AutoResetEvent(false);

        private object[]        m_params;
        public object[]         Params
        {
            get
            {
                return m_params;
            }
        }
        private ThreadFunction  m_func      { get; set; }
        private ThreadFunctionParam  m_funcParam { get; set; }
        private bool            m_callOnce;
        private bool            m_pause;
        private bool            m_stop;

        /// <summary>
        /// Milliseconds waited after each call; values of 10 or less skip the wait, so the delegate
        /// runs back to back.
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Milliseconds to wait before the first call; it is applied only when it is above 10.
        /// </summary>
        public int Delay { get; set; }
        /// <summary>
        /// While above 10, this wait happens before every call, not just once, until SleepFor
        /// changes it.
        /// </summary>
        private int m_sleepForTime;

        /// <summary>
        /// Retourne true si le thread est en cours d'exécution
        /// </summary>
        public bool IsAlive
        {
            get
            {
                return m_thread.IsAlive;
            }
        }

        public ManualResetEvent ThreadEnded { get; set; }

        public StoppableThread( // function to etecute in a loop
                                ThreadFunctionParam _functionToLoop,
                                string _name,
                                object[] _params = null,
                                bool _callOnce = false,
                                ApartmentState _apartmentState = ApartmentState.MTA)
        {
            m_callOnce = _callOnce;
            Delay       = 0;
            m_params    = _params;
            Interval    = 100;
            m_stop      = false;
            m_funcParam = _functionToLoop;
            m_func      = null;
            m_thread    = new Thread(ThreadLoop);
            // The apartment state has to be set before the thread is started, which is why it
            // happens here.
            m_thread.SetApartmentState(_apartmentState);
            m_thread.Name = _name;
            ThreadEnded = new ManualResetEvent(false);
        }

        /// <summary>
        /// Overload for a delegate without parameters; the apartment state is left at the thread's
        /// default.
        /// </summary>
        public StoppableThread( // function to etecute in a loop
                                ThreadFunction _functionToLoop,
                                string _name,
                                bool _callOnce = false)
        {
            m_callOnce = _callOnce;
            m_params = null;
            Interval = 100;
            m_stop = false;
            m_func = _functionToLoop;
            m_funcParam = null;
            m_thread = new Thread(ThreadLoop);
            m_thread.Name = _name;
            ThreadEnded = new ManualResetEvent(false);
        }

        /// <summary>
        /// Passe le flag de pause
        /// Dégèle le thread si on a dépausé
        /// </summary>
        public bool Pause
        {
            get
            {
                return m_pause;
            }
            set
            {
                // Only a change from paused to unpaused signals m_awaken; setting false while
                // already running leaves the event untouched.
                var bLaunch = false;
                if (value == false && m_pause == true)
                {
                    //Décongele
                    bLaunch = true;
                }
                m_pause = value;
                if (bLaunch == true)
                {
                    m_awaken.Set();
                }
            }
        }

        /// <summary>
        /// Retourne si l'arrêt du thread a été demandé
        /// </summary>
        public bool IsStopping
        {
            get
            {
                return m_stop;
            }
        }

        public void Stop()
        {
            // This only raises the flag, which the loop reads at its top and after the SleepFor
            // wait, so a call already running finishes first; the other stop methods also signal
            // the events to cut waits short.
            m_stop = true;
        }

        public void StopAndWaitEnd(int waitInterval = 5)
        {
            if (m_stop == false)
                Stop();

            bool bEnded = false;
            do
            {
                // Both events are signaled again every round, because an earlier signal may
                // already have been consumed by a wait. With the default 5 ms, the signals repeat
                // every 5 ms until ThreadEnded is set or the thread is dead. If the loop ended by
                // exception, ThreadEnded stays unset, and the IsAlive check ends the wait.
                m_stopevnt.Set();
                m_awaken.Set();

                bEnded = m_thread.IsAlive == true && this.ThreadEnded.WaitOne(waitInterval) == false;
            } while (bEnded == true);

            s_runningThreads.Remove(this);
        }

        public void StopNoWait()
        {
            if (m_stop == false)
                Stop();

            // Same signals as StopAndWaitEnd, but the instance is deregistered without waiting for
            // the thread to exit.
            m_stopevnt.Set();
            m_awaken.Set();

            s_runningThreads.Remove(this);
        }

        /// <summary>
        /// Force le thread à dormir pendant un certain temps
        /// </summary>
        /// <param name="dTimeToSleep">Temps pendant lequel le thread doit s'arrêter</param>
        public void SleepFor(int dTimeToSleep)
        {
            // The value persists, so every later iteration waits this long before calling the
            // delegate. Zero cancels a wait in progress; if no wait is in progress, the leftover
            // signal makes the next Interval wait return at once. Values from 1 to 10 just skip
            // the wait.
            m_sleepForTime = dTimeToSleep;
            if (m_sleepForTime == 0)
            {   // on souhaite le réveiller
                m_stopevnt.Set();
            }
        }

        private void ThreadLoop()
        {
            try
            {
                // Timer de démarrage
                if (Delay > 10)
                    Thread.Sleep(Delay);

                // ***** Start loop
                while (m_stop==false)
                {
                    // While paused, the loop blocks on m_awaken until Pause is cleared or a stop
                    // method signals it.
                    if (m_pause == false)
                    {
                        // si on veut réveiller le thread, il faut forcer son réveil, donc s'attendre sur un event
                        if (m_sleepForTime > 10)
                        {
                            // Waiting on an event instead of sleeping lets SleepFor(0) or a stop
                            // request end this wait early.
                            m_stopevnt.WaitOne(m_sleepForTime);
                        }

                        // Re-checked because a stop may have been requested during the wait just
                        // above.
                        if (m_stop == false)
                        {
                            bool voidLoop = true;
                            if (m_func != null)
                            {
                                voidLoop = m_func.Invoke();
                            }
                            else
                            {
                                // The parameterized delegate is used whenever no parameterless one
                                // was given; m_params may be null here.
                                voidLoop = m_funcParam.Invoke(m_params);
                            }
                            if (m_callOnce == true || voidLoop == false)
                                break;

                            if (Interval > 10)
                                m_stopevnt.WaitOne(Interval);
                        }
                    }
                    else
                    {
                        m_awaken.WaitOne();
                    }
                }

                // This is reached only when the loop exits normally, not when the delegate throws.
                ThreadEnded.Set();
            }
            catch (Exception e)
            {
                // The delegate's exception is wrapped with the thread's name and rethrown inside
                // an action handed to WindowSafeHandler, unless Misc.UnhandledExceptionLaunched is
                // already true.
                WindowSafeHandler.Instance.DispatchActionWait(() =>
                {
                    if (Misc.UnhandledExceptionLaunched == false)
                    {
                        var ex = new Exception(string.Format("{0} has launched an exception", m_thread.Name), e);
                        throw ex;
                    }
                }, DispatcherPriority.Normal);
            }
        }

        public void Start()
        {
            // Thread.Start throws ThreadStateException on a second call, so each instance can be
            // started only once.
            m_thread.Start();
            s_runningThreads.Add(this);
        }
    }
}
