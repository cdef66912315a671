/*
 * Sends Debug output to the console when constructed; LogException finds its caller's method
 * through the stack and turns on AutoFlush, and LogText resets Debug indentation.
 */
using System;
using System.Diagnostics;

namespace SimulationServer.Utils
{
    public class EventLogger
    {
        #region C/dt
        public EventLogger()
        {
            System.Diagnostics.Debug.Listeners.Add(new TextWriterTraceListener(Console.Out));
        }
        #endregion

        #region Methods
        public void LogException(Exception e)
        {
            //what is the method that called the logger?
            StackTrace s = new StackTrace();
            // Frame 0 is LogException itself, so frame 1 is the method that called it.
            StackFrame frame = s.GetFrame(1);
            System.Reflection.MethodBase method = frame.GetMethod();

            System.Diagnostics.Debug.AutoFlush = true;
        }

        public void LogText(string text)
        {
            System.Diagnostics.Debug.IndentLevel = 0;
        }
        #endregion

    }
}
