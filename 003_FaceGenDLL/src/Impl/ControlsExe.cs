/*
 * Runs FgControls.exe from the given FaceGen folder with caller-built arguments and waits for it
 * to exit; start failures are logged, not thrown.
 */
using System;
using System.Diagnostics;

namespace FaceGenDLL.Src.Impl
{
    class ControlsExe
    {
            
        public void changeParam( String fgLocation , String programArguments )
        {
            string controlsExePath = fgLocation + "\\FgControls.exe";
            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = controlsExePath;
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo.CreateNoWindow = false;
                proc.StartInfo.Arguments = programArguments;
                proc.Start();
                // Waiting makes the call synchronous, so the caller can rely on the tool having
                // finished.
                proc.WaitForExit();
                proc.Close();
            }
            catch( Exception r )
            {
                Console.WriteLine( r.ToString() );
            }
        }

    }
}
