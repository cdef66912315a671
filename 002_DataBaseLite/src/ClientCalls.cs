/*
 * Each public class pairs a DoWork method with a Completed event: DoWork hands a closure over its
 * arguments to ClientCall.Run, and the matching CompletedEventArgs carries back the select's
 * result or exception together with the caller's userState. No state is kept between calls, so one
 * instance may run several DoWork at once; their completions come in whatever order the selects
 * finish, and userState is how a handler tells them apart. Each call builds its own ProviderLite.
 */
namespace DataBaseLite
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;

    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Tool.Stat;

    // The asynchronous calls the client makes and the first commit does not hold. Each runs the
    // ProviderLite select of the same name on a pool thread and raises Completed on the caller's
    // context, as the other calls do, on the database of the world the client hands in (the
    // filter's world for SelectStatMatch).

    internal static class ClientCall
    {
        /// <summary>
        /// Any exception the select throws is caught and handed on as the error, with the result
        /// left at default(T), so no failure escapes on the worker thread.
        /// </summary>
        internal static void Run<T>(Func<T> select, Action<T, Exception> completed)
        {
            // The operation captures the SynchronizationContext that is current when DoWork runs;
            // with none set, the default context posts Completed to a pool thread, so a UI handler
            // needs DoWork to be called from the UI thread.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o =>
            {
                T result = default(T);
                Exception error = null;
                try { result = select(); }
                catch (Exception ex) { error = ex; }
                // PostOperationCompleted both posts the callback and ends the operation, so each
                // operation completes once.
                op.PostOperationCompleted(s => completed(result, error), null);
            });
        }
    }

    public class SelectStatMatch
    {
        /// <summary>
        /// Raised through ?.Invoke: if no handler is attached when the result is posted, that
        /// result is dropped.
        /// </summary>
        public event EventHandler<SelectStatMatchCompletedEventArgs> Completed;

        public void DoWork(SqlFilterStatMatch filter, object userState = null)
        {
            // A filter without a world queries world 0.
            ClientCall.Run(() => new ProviderLite().SelectStatMatch(filter, filter.IdWorld ?? 0),
                (r, error) => Completed?.Invoke(this, new SelectStatMatchCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectStatAgrTeamFull
    {
        public event EventHandler<SelectStatAgrTeamFullCompletedEventArgs> Completed;

        /// <summary>
        /// Unlike SelectStatMatch, the world comes as its own argument rather than from the filter.
        /// </summary>
        public void DoWork(SqlFilterStatAgrTeam filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectStatAgrTeamFull(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new SelectStatAgrTeamFullCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectStatAgrTeam
    {
        public event EventHandler<SelectStatAgrTeamCompletedEventArgs> Completed;

        public void DoWork(SqlFilterStatAgrTeam filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectStatAgrTeam(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new SelectStatAgrTeamCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class GetFullStat
    {
        public event EventHandler<GetFullStatCompletedEventArgs> Completed;

        public void DoWork(SqlFilterStatAgrPlayer filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().GetFullStat(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new GetFullStatCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class GetStatTeam
    {
        public event EventHandler<GetStatTeamCompletedEventArgs> Completed;

        public void DoWork(SqlFilterStatAgrTeam filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().GetStatTeam(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new GetStatTeamCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectTablePlayerType
    {
        public event EventHandler<SelectTablePlayerTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Takes no filter, only the world.
        /// </summary>
        public void DoWork(object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectTablePlayerType(idWorld),
                (r, error) => Completed?.Invoke(this, new SelectTablePlayerTypeCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectFullGame
    {
        public event EventHandler<SelectFullGameCompletedEventArgs> Completed;

        public void DoWork(SqlFilterFullGame filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectFullGame(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new SelectFullGameCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectFullTeamGame
    {
        public event EventHandler<SelectFullTeamGameCompletedEventArgs> Completed;

        /// <summary>
        /// Takes no userState; the event args carry null in its place.
        /// </summary>
        public void DoWork(SqlFilterTeamGame filter, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectFullTeamGame(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new SelectFullTeamGameCompletedEventArgs(r, null) { Error = error }));
        }
    }

    public class SelectInfoGameType
    {
        public event EventHandler<SelectInfoGameTypeCompletedEventArgs> Completed;

        /// <summary>
        /// Takes the base SqlFilter type, unlike the typed filters of the other calls.
        /// </summary>
        public void DoWork(SqlFilter filter, object userState, ulong idWorld)
        {
            ClientCall.Run(() => new ProviderLite().SelectInfoGameType(filter, idWorld),
                (r, error) => Completed?.Invoke(this, new SelectInfoGameTypeCompletedEventArgs(r, userState) { Error = error }));
        }
    }

    public class SelectFullGameCompletedEventArgs : EventArgs
    {
        public SqlDictionaryFullGame Result { get; set; }
        /// <summary>
        /// Set by the initializer after the constructor; when it is not null, Result holds only the
        /// default that Run left.
        /// </summary>
        public Exception Error { get; set; }
        /// <summary>
        /// The caller's object from DoWork, handed back untouched so a completion can be matched
        /// with its call.
        /// </summary>
        public object UserState { get; set; }

        public SelectFullGameCompletedEventArgs(SqlDictionaryFullGame result, object userState)
        {
            this.Result = result;
            this.UserState = userState;
        }
    }

    public class SelectFullTeamGameCompletedEventArgs : EventArgs
    {
        public SqlDictionaryFullTeamGame Result { get; set; }
        /// <summary>
        /// As in the other args, a non-null Error means Result was never filled.
        /// </summary>
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectFullTeamGameCompletedEventArgs(SqlDictionaryFullTeamGame result, object userState)
        {
            this.Result = result;
            this.UserState = userState;
        }
    }

    public class SelectInfoGameTypeCompletedEventArgs : EventArgs
    {
        public SqlDictionaryInfoGameType Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public SelectInfoGameTypeCompletedEventArgs(SqlDictionaryInfoGameType result, object userState)
        {
            this.Result = result;
            this.UserState = userState;
        }
    }

    public class GetStatTeamCompletedEventArgs : EventArgs
    {
        public StatTeam Result { get; set; }
        public Exception Error { get; set; }
        public object UserState { get; set; }

        public GetStatTeamCompletedEventArgs(StatTeam result, object userState)
        {
            this.Result = result;
            this.UserState = userState;
        }
    }
}
