/*
 * Measures elapsed time as named laps, where each lap's duration runs from the previous lap (or
 * the last Clear) to the call that records it. AddLap appends each lap both to the current list
 * and to an archive. Clear resets only the current list, so the archive builds up across every
 * Clear. LogResults formats the current laps or a given list, and LogAllResults averages the
 * archive by lap name before passing the averages to LogResults.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarleRen
{
    // Allow to get "laps", so to see how much time each step takes
    public class DebugTimer
    {
        DateTime m_startTime;
        ThreadSafeList<Tuple<TimeSpan, string> > m_laps;
        ThreadSafeList<Tuple<TimeSpan, string> > m_lapArchive; // Archive of all laps

        DateTime m_lastLapDate;

        static DebugTimer s_instance = null;
        /// <summary>
        /// The shared instance is created on first access and reused after that.
        /// </summary>
        public static DebugTimer Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new DebugTimer();
                return s_instance;
            }
        }

        public DebugTimer()
        {
            m_laps = new ThreadSafeList<Tuple<TimeSpan, string>>();
            m_lapArchive = new ThreadSafeList<Tuple<TimeSpan, string> >();

            // Both lists must exist before this call, because Clear empties m_laps.
            Clear();
        }
        public void AddLap(string name)
        {
            var curTime = DateTime.Now;
            m_laps.Add(new Tuple<TimeSpan, string>(curTime - m_lastLapDate, name), 
                true);
            // Archives the lap that was just added, so the archive keeps every lap even after
            // Clear.
            m_lapArchive.Add(m_laps.LastOrDefault(null, true), true);
            // The next lap is measured from this moment, so lap durations never overlap.
            m_lastLapDate = curTime;
        }

        public double TotalSeconds
        {
            get
            {
                var secondsPassed = (DateTime.Now - m_startTime).TotalMilliseconds / 1000.0;
                return Math.Round(secondsPassed, 3);
            }
        }

        public string LogResults(List<Tuple<TimeSpan, string>> laps = null, bool displayTotal = true)
        {
            string s = "";
            double totalLapsSeconds = 0;
            double totalSeconds;
            var totalTime = DateTime.Now - m_startTime;
            totalSeconds = totalTime.TotalMilliseconds / 1000.0;

            // Retrieve laps if not specified
            if (laps == null)
            {
                // Copies the laps while the list is locked, so the loop below works on a snapshot.
                laps = m_laps.Lock().ConvertAll(o => o);
                m_laps.Unlock();
            }

            foreach (var lap in laps)
            {
                var lapDur = lap.Item1;
                var lapSeconds = lapDur.TotalMilliseconds / 1000.0;
                totalLapsSeconds += lapSeconds;
                s += "[" + lap.Item2 + "] " + "\t : " + Math.Round(lapSeconds, 3) + "\n";
            }
            if (displayTotal)
            {
                s += "\n\n TOTAL LAPS TIME (s) : " + Math.Round(totalLapsSeconds, 3);
                // This total runs from the start time to now, so it also counts time after the
                // last lap and can exceed the laps total.
                s += "\n\n TOTAL TIME (s) : " + Math.Round(totalSeconds, 3);
            }
            return s;
        }

        // Laps log in a list, into a list which has name and average time
        public string LogAllResults()
        {
            List<TimeSpan> avgTimes = new List<TimeSpan>();
            List<string> avgNames = new List<string>();
            List<int> avgDenoms = new List<int>();

            m_lapArchive.ForEach(lap =>
                {
                    // Laps with the same name are merged by position, e.g. "load" at 2 s and 4 s
                    // gives a count of 2 and a sum of 6 s.
                    int index = avgNames.IndexOf(lap.Item2);
                    if (index != -1)
                    {
                        avgDenoms[index]++;
                        avgTimes[index] += lap.Item1;
                    }
                    else
                    {
                        avgTimes.Add(lap.Item1);
                        avgNames.Add(lap.Item2);
                        avgDenoms.Add(1);
                    }
                });

            List<Tuple<TimeSpan, string>> laps = new List<Tuple<TimeSpan, string> >();
            for (int i = 0; i < avgNames.Count; ++i)
            {
                // Continuing the example: 6000 ms divided by 2 gives an average of 3 s.
                double ms = avgTimes[i].TotalMilliseconds / avgDenoms[i];
                var avgTime = TimeSpan.FromMilliseconds(ms);
                laps.Add(new Tuple<TimeSpan,string>(avgTime, avgNames[i]));
            }


            return LogResults(laps, true);
        }

        public void Clear()
        {
            m_startTime = DateTime.Now;
            m_lastLapDate = m_startTime;
            // The archive is not cleared here, so LogAllResults still averages laps recorded
            // before this call.
            m_laps.Clear();
        }
    }

}
