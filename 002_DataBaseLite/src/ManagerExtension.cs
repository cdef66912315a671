/*
 * Defines five completion argument types for manager and team operations, each carrying a
 * StatusInfo result, an exception slot and the caller's state. Unlike AsyncCompletedEventArgs,
 * they derive from plain EventArgs, so Error is a settable property that the constructor clears to
 * null and the raising code may fill in afterwards.
 */
using System;
using Server.Tool;

namespace DataBaseLite
{
    public class UpdateManagerCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        /// <summary>
        /// Error starts null; code that caught a failure sets it after construction, for example
        /// through an object initializer.
        /// </summary>
        public UpdateManagerCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class InsertManagerUpdateTeamHandlerCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        /// <summary>
        /// Same shape as the other four types here; only the type tells a subscriber which
        /// operation completed.
        /// </summary>
        public InsertManagerUpdateTeamHandlerCompletedEventArgs(StatusInfo result, object userState)
        {
            this.Result = result;
            this.Error = null;
            this.UserState = userState;
        }
    }

    public class InsertManagerInsertTeamHandlerCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public InsertManagerInsertTeamHandlerCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    public class DeleteManagerCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public DeleteManagerCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }

    /// <summary>
    /// These types have no Cancelled flag; a subscriber learns of failure only through Error or the
    /// StatusInfo it receives.
    /// </summary>
    public class UpdateManagerImageCompletedEventArgs : EventArgs
    {
        public StatusInfo Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public UpdateManagerImageCompletedEventArgs(StatusInfo result, object userState)
        {
            Result = result;
            Error = null;
            UserState = userState;
        }
    }
}
