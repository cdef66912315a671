using System.Diagnostics;

namespace GarleRen
{
    /// <summary>
    /// The engine process EngineLauncher started and the port it listens on.
    /// </summary>
    public class EngineSession
    {
        public Process Process { get; private set; }
        public int Port { get; private set; }

        public EngineSession(Process _process, int _port)
        {
            Process = _process;
            Port = _port;
        }

        /// <summary>
        /// Gives the engine a few seconds to quit after the RPC link is closed, then kills it.
        /// </summary>
        public void Release()
        {
            if (Process != null && !Process.HasExited && !Process.WaitForExit(5000))
                Process.Kill();
        }
    }
}
