using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

namespace SimulationServer.Simulation
{
    public class GameTime
    {
        private long _freq;
        private long _numTickPerLogic;
        private long _numPhysicPerLogic = 2;
        
        // hope that won't change anytime soon
        private long _logicPerSecond = 25; 

        private long lastTime;
        private long remainingLogicTime;

        private long numLogic;

        /// <summary>
        /// Elapsed Time GameTime (physic step) 
        /// </summary>
        public TimeSpan PhysicStep { get; private set; }

        /// <summary>
        ///  Elapsed Time Logic 
        /// </summary>
        public TimeSpan LogicStep { get; private set; }
        
        /// <summary>
        /// The amount of elapsed game time since the last update
        /// </summary>
        public TimeSpan ElapsedGameTime { get; set; }

        /// <summary>
        /// The amount of elapsed game logic time since the last update
        /// </summary>
        public TimeSpan LogicElapsedGameTime { get; set; }


        /// <summary>
        /// The amount of game time since the start of the simulation
        /// </summary>
        public TimeSpan TotalGameTime { get; set; }

        /// <summary>
        /// Game time and Server time are the same ?
        /// </summary>
        public bool RealTime { get; set; }

        /// <summary>
        /// One Step in Second for the GameTime (physic steps)
        /// </summary>
        public float GameStepInSecond => (float) PhysicStep.TotalSeconds;
        /// <summary>
        /// One Step in Second for the GameTime
        /// </summary>
        public float LogicGameStepInSecond => (float) LogicStep.TotalSeconds;

        /// <summary>
        /// The amount of elapsed game time in second since the last update
        /// </summary>
        public float ElapsedGameTimeInSecond => (float) ElapsedGameTime.TotalSeconds;

        /// <summary>
        /// The amount of game time since the start of the simulation in second
        /// </summary>
        public float TotalGameTimeInSecond => (float) TotalGameTime.TotalSeconds;

        /// <summary>
        /// Rounded to the nearest second: 1.5 s gives 2.
        /// </summary>
        public uint TotalElapsedInSecond => (uint) Math.Round(ElapsedGameTime.TotalSeconds);

        /// <summary>
        /// Get the accumulated steps in logic updates
        /// </summary>
        public long GetNumLogicSteps => numLogic;

        /// <summary>
        /// Get the accumulated steps in physic updates
        /// </summary>
        public long GetNumPhysicSteps => numLogic * _numPhysicPerLogic;

        /// <summary>
        /// Get how many physics per logic
        /// </summary>
        public long GetNumPhysicPerLogicSteps => _numPhysicPerLogic;

        public GameTime(bool realTime) {
            RealTime = realTime;
            ElapsedGameTime = new TimeSpan((long) 0);
            LogicElapsedGameTime = new TimeSpan((long) 0);
            // The total starts at one minute, not zero.
            TotalGameTime = new TimeSpan(0, 1, 0);
            _freq = 50L;
            // The frequency is in counter ticks per second; without it no tick count can be turned
            // into time, so construction fails instead.
            if (!QueryPerformanceFrequency(out _freq))
                throw new Win32Exception();

            // Integer division: a 10,000,000 Hz counter gives 400,000 ticks per logic step at 25
            // per second.
            _numTickPerLogic = _freq/_logicPerSecond;

            var interval = 1000F/_logicPerSecond;
            // Whole milliseconds: 1000/25 gives a 40 ms logic step.
            LogicStep = new TimeSpan(0, 0, 0, 0, (int) interval);
            interval = 1000F/(_logicPerSecond*_numPhysicPerLogic);
            // 1000/(25*2) gives a 20 ms physic step; a rate that does not divide 1000 evenly would
            // be truncated here.
            PhysicStep = new TimeSpan(0, 0, 0, 0, (int) interval);
        }

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        public void Loop() {
            if (RealTime) {
                QueryPerformanceCounter(out var elapsedStopwatch);
                // The first call after Start only takes the reference reading and reports no logic
                // steps.
                if (lastTime == 0) {
                    lastTime = elapsedStopwatch;
                    numLogic = 0;
                    remainingLogicTime = 0;
                    return; 
                }

                var elapsed = elapsedStopwatch - lastTime;
                // Leftover ticks are carried into the next call, so partial steps add up instead
                // of being lost.
                numLogic = ((elapsed + remainingLogicTime)/_numTickPerLogic);
                if (numLogic > 0) {
                    lastTime = elapsedStopwatch;
                    // lastTime moves only when at least one step is reported; otherwise elapsed
                    // keeps growing from the old reading.
                    remainingLogicTime = elapsed + remainingLogicTime - numLogic*_numTickPerLogic;
                }
                else {
                    // Nothing to run yet, so the caller's loop sleeps rather than spinning.
                    Thread.Sleep(10);
                }
            }
            else {
                // Stepped mode reports exactly one logic step per call, whatever real time has
                // passed.
                numLogic = 1;
                remainingLogicTime = 0;
            }
        }

        public void Start() {
            lastTime = 0;
        }

        public long Frequency {
            get {
                QueryPerformanceFrequency(out _freq);
                return _freq;
            }
        }

        /// <summary>
        /// Called once per physic step, so ElapsedGameTime only advances in whole 20 ms steps.
        /// </summary>
        public void Increment() {
            ElapsedGameTime += PhysicStep;
        }

        public void IncrementLogic() {
            LogicElapsedGameTime += LogicStep;
        }

        /// <summary>
        /// Add Time To Server Time
        /// </summary>
        public void AddTime(int seconds)
        {
            // Both clocks move together so logic and physic time stay in line.
            ElapsedGameTime += new TimeSpan(0, 0, seconds);
            LogicElapsedGameTime += new TimeSpan(0, 0, seconds);
        }
    }
}
