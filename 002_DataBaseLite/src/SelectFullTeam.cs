/*
 * Loads a full team by id and world id on a pool thread through a FullTeamHandler made for that
 * request, then raises Completed on the context captured by DoWork. Failures from the handler are
 * caught and delivered in the event's Error, with Result left null.
 */
using System;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class SelectFullTeam
    {
        private AsyncOperation op;

        public event EventHandler<DataBaseLite.SelectFullTeamCompletedEventArgs> Completed;

        /// <summary>
        /// id and idWorld are passed unchanged to FullTeamHandler.Select.
        /// </summary>
        public void DoWork(object userState, ulong id, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(userState, id, idWorld); });
        }

        private void PerformWork(object userState, ulong id, ulong idWorld)
        {
            FullTeam result = null;
            Exception error = null;
            try
            {
                FullTeamHandler organisationHandler = new FullTeamHandler();
                result = organisationHandler.Select(id, idWorld);
            }
            catch (Exception e)
            {
                // The selection failed; completion is still raised, with the error, so the caller is not left waiting.
                error = e;
            }

            this.PostCompleted(result, userState, error);
        }

        private void PostCompleted(FullTeam result, object userState, Exception error)
        {
            // Error is assigned after the args are built; the result rides as the posted state and
            // is cast back to FullTeam.
            op.PostOperationCompleted(o => { this.OnCompleted(new DataBaseLite.SelectFullTeamCompletedEventArgs((DataBaseLite.Handler.FullTeam)o, userState) { Error = error }); }, result);
        }

        protected virtual void OnCompleted(DataBaseLite.SelectFullTeamCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }
}
