using System;
using System.Diagnostics;

namespace GarleRen
{
    /// <summary>
    /// What ProcessTool.CreateProcess needs to set up a process, and the process it set up.
    /// </summary>
    public class ProcessInit
    {
        public string FileName { get; set; }
        public string Arguments { get; set; }
        public bool ReadStd { get; set; }
        public bool ReadError { get; set; }
        public bool WriteInput { get; set; }
        public bool RusAsAdmin { get; set; }
        public Process Process { get; set; }

        /// <summary>
        /// Starts the process CreateProcess made, and begins reading the redirected streams, so
        /// the OutputDataReceived and ErrorDataReceived handlers get its lines.
        /// </summary>
        public ErrorCode StartProcess(bool _logError)
        {
            if (Process == null)
                return ErrorCode.NULL_OBJECT;
            try
            {
                Process.Start();
                if (ReadStd)
                    Process.BeginOutputReadLine();
                if (ReadError)
                    Process.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                if (_logError)
                    ErrorHandler.LogError("Could not start " + FileName + " : " + ex.Message);
                return ErrorCode.SERVICE_COULD_NOT_START;
            }
            return ErrorCode.NO_ERROR;
        }
    }
}
