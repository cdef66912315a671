/*
 * Deletes a game plan in one world: first the row for its type, then its criteria row, mirroring
 * the inserts of AddGamePlanCriteria. DoWork captures an AsyncOperation on the calling thread and
 * queues PerformWork. PerformWork picks a StatusInfo, which is raised through Completed on the
 * captured context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class EraseGamePlan
    {
        /// <summary>
        /// Shared by all calls on this instance. DoWork sets it and PostCompleted reads it.
        /// </summary>
        private AsyncOperation op;
        private EventHandler<EraseGamePlanCompletedEventArgs> EraseGamePlanOperationCompleted;

        public event EventHandler<EraseGamePlanCompletedEventArgs> Completed
        {
            // Compare-exchange loop that retries until no other thread has changed the delegate
            // between the read and the store.
            add
            {
                EventHandler<EraseGamePlanCompletedEventArgs> comparand;
                EventHandler<EraseGamePlanCompletedEventArgs> eraseGamePlanOperationCompleted = this.EraseGamePlanOperationCompleted;
                do
                {
                    comparand = eraseGamePlanOperationCompleted;
                    EventHandler<EraseGamePlanCompletedEventArgs> updated = (EventHandler<EraseGamePlanCompletedEventArgs>)Delegate.Combine(comparand, value);
                    eraseGamePlanOperationCompleted = Interlocked.CompareExchange<EventHandler<EraseGamePlanCompletedEventArgs>>(ref this.EraseGamePlanOperationCompleted, updated, comparand);
                }
                while (eraseGamePlanOperationCompleted != comparand);
            }
            remove
            {
                EventHandler<EraseGamePlanCompletedEventArgs> comparand;
                EventHandler<EraseGamePlanCompletedEventArgs> eraseGamePlanOperationCompleted = this.EraseGamePlanOperationCompleted;
                do
                {
                    comparand = eraseGamePlanOperationCompleted;
                    EventHandler<EraseGamePlanCompletedEventArgs> updated = (EventHandler<EraseGamePlanCompletedEventArgs>)Delegate.Remove(comparand, value);
                    eraseGamePlanOperationCompleted = Interlocked.CompareExchange<EventHandler<EraseGamePlanCompletedEventArgs>>(ref this.EraseGamePlanOperationCompleted, updated, comparand);
                }
                while (eraseGamePlanOperationCompleted != comparand);
            }
        }

        public void DoWork(SqlGamePlan sqlPlan, object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
                {
                    this.PerformWork(sqlPlan, userState, idWorld);
                }));
        }

        /// <summary>
        /// sqlPlan.IdCriteria must have a value. Otherwise .Value throws InvalidOperationException
        /// on the pool thread before anything is posted.
        /// </summary>
        private void PerformWork(SqlGamePlan sqlPlan, object userState, ulong idWorld)
        {
            // Starts as a failure, so a TypeGamePlan that matches no case is reported as failed.
            StatusInfo status = new StatusInfo("Failed");
            switch (sqlPlan.TypeGamePlan)
            {
                case TypeGamePlan.OFFENSE:
                    status = Server.Sql.SqlQuery.Delete<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlPlan.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                    break;

                case TypeGamePlan.DEFENSE:
                    status = Server.Sql.SqlQuery.Delete<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(new SqlGamePlanDefensive(sqlPlan.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                    break;

                case TypeGamePlan.SPECIAL:
                    // The special row is found by IdSpecial and the offensive row by Id. The
                    // offensive delete runs only if the special delete succeeded.
                    status = Server.Sql.SqlQuery.Delete<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(new SqlGamePlanSpecial(sqlPlan.IdSpecial), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                    if (status.Status)
                    {
                        status = Server.Sql.SqlQuery.Delete<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlPlan.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                    }
                    break;
            }
            // The criteria row is deleted whatever the plan deletion returned. Only the choice of
            // status to post depends on that result.
            StatusInfo info2 = Server.Sql.SqlQuery.Delete<SqlTableGamePlanCriteria, SqlGamePlanCriteria>(new SqlGamePlanCriteria(sqlPlan.IdCriteria.Value), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
            // On failure, subscribers get the plan-deletion status, not the criteria one.
            if (!status.Status)
            {
                this.PostCompleted(status, userState);
                return;
            }
            // On success, the posted status carries the criteria id, so a handler knows which
            // criteria were removed. The Status of the criteria delete itself is passed on
            // unchanged.
            info2.Id = sqlPlan.IdCriteria.Value;
            this.PostCompleted(info2, userState);
        }

        /// <summary>
        /// Posts to the captured context and ends op. The status rides as the state object.
        /// </summary>
        private void PostCompleted(StatusInfo result, object userState)
        {
            this.op.PostOperationCompleted(new SendOrPostCallback((o) =>
                {
                    this.OnCompleted(new EraseGamePlanCompletedEventArgs((StatusInfo) o, userState));
                }), result);
        }

        /// <summary>
        /// Reading the field once guards against a handler being removed between the check and the
        /// call.
        /// </summary>
        protected virtual void OnCompleted(EraseGamePlanCompletedEventArgs e)
        {
            EventHandler<EraseGamePlanCompletedEventArgs> eraseGamePlanOperationCompleted = this.EraseGamePlanOperationCompleted;
            if (eraseGamePlanOperationCompleted != null)
            {
                eraseGamePlanOperationCompleted(this, e);
            }
        }
    }
}
