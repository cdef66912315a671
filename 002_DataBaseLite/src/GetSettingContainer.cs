/*
 * Fetches the setting container from MultiBase.Instance on a pool thread and raises Completed with
 * it on the synchronization context that was current when DoWork ran. DoWork creates the operation
 * before queuing the work, so PerformWork has one to post to.
 */
using System;
using System.Threading;
using System.ComponentModel;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class GetSettingContainer
    {
        private AsyncOperation op;

        public event EventHandler<GetSettingContainerCompletedEventArgs> Completed;

        public void DoWork(object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);

            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(userState); });            
        }

        private void PerformWork(object userState)
        {
            this.PostCompleted(MultiBase.Instance.GetSettingContainer(), userState);
        }

        private void PostCompleted(SettingContainer result, object userState)
        {
            // Posting ends the operation, so each created operation delivers one completion.
            op.PostOperationCompleted(o => { this.OnCompleted(new GetSettingContainerCompletedEventArgs((SettingContainer)o, userState)); }, result);
        }

        protected virtual void OnCompleted(GetSettingContainerCompletedEventArgs e)
        {
            if (Completed != null)
            {
                Completed(this, e);
            }
        }
    }
}
