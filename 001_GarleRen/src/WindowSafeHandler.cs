using System;
using System.Windows;
using System.Windows.Threading;

namespace GarleRen
{
    /// <summary>
    /// Runs actions on the application's UI thread, from any thread.
    /// </summary>
    public class WindowSafeHandler
    {
        private static readonly WindowSafeHandler s_instance = new WindowSafeHandler();

        public static WindowSafeHandler Instance { get { return s_instance; } }

        /// <summary>
        /// Runs the action on the UI dispatcher and waits for it; runs it in place on the UI
        /// thread, or where there is no application.
        /// </summary>
        public void DispatchActionWait(Action _action, DispatcherPriority _priority)
        {
            Dispatcher dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
            if (dispatcher == null || dispatcher.CheckAccess())
                _action();
            else
                dispatcher.Invoke(_action, _priority);
        }
    }
}
