/*
 * Creates a game plan for a team in one world by inserting a criteria row and then the row for its
 * type, gathering the new ids into a SqlGamePlan. DoWork captures an AsyncOperation and queues
 * PerformWork. PerformWork first checks that the world has an eGamePlan purchase, then calls
 * DoAddGamePlanCriteria. The plan, or null, is raised through Completed on the caller's
 * synchronization context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.Threading;

    public class AddGamePlanCriteria
    {
        /// <summary>
        /// Shared by every call on this instance. DoWork sets it before queuing, and PostCompleted
        /// reads it from the pool thread.
        /// </summary>
        private AsyncOperation op;
        private EventHandler<AddGamePlanCriteriaCompletedEventArgs> AddGamePlanCriteriaOperationCompleted;

        public event EventHandler<AddGamePlanCriteriaCompletedEventArgs> Completed
        {
            // Lock-free add. Delegate.Combine builds a new list from the value that was read, and
            // CompareExchange stores it only if the field still holds that value. Otherwise the
            // loop retries with the value that CompareExchange returned.
            add
            {
                EventHandler<AddGamePlanCriteriaCompletedEventArgs> comparand;
                EventHandler<AddGamePlanCriteriaCompletedEventArgs> addGamePlanCriteriaOperationCompleted = this.AddGamePlanCriteriaOperationCompleted;
                do
                {
                    comparand = addGamePlanCriteriaOperationCompleted;
                    EventHandler<AddGamePlanCriteriaCompletedEventArgs> updated = (EventHandler<AddGamePlanCriteriaCompletedEventArgs>) Delegate.Combine(comparand, value);
                    addGamePlanCriteriaOperationCompleted = Interlocked.CompareExchange<EventHandler<AddGamePlanCriteriaCompletedEventArgs>>(ref this.AddGamePlanCriteriaOperationCompleted, updated, comparand);
                }
                while (addGamePlanCriteriaOperationCompleted != comparand);
            }
            // Same retry loop as add, using Delegate.Remove. Removing a handler that was never
            // added leaves the list unchanged.
            remove
            {
                EventHandler<AddGamePlanCriteriaCompletedEventArgs> comparand;
                EventHandler<AddGamePlanCriteriaCompletedEventArgs> addGamePlanCriteriaOperationCompleted = this.AddGamePlanCriteriaOperationCompleted;
                do
                {
                    comparand = addGamePlanCriteriaOperationCompleted;
                    EventHandler<AddGamePlanCriteriaCompletedEventArgs> updated = (EventHandler<AddGamePlanCriteriaCompletedEventArgs>)Delegate.Remove(comparand, value);
                    addGamePlanCriteriaOperationCompleted = Interlocked.CompareExchange<EventHandler<AddGamePlanCriteriaCompletedEventArgs>>(ref this.AddGamePlanCriteriaOperationCompleted, updated, comparand);
                }
                while (addGamePlanCriteriaOperationCompleted != comparand);
            }
        }

        /// <summary>
        /// Returns null if either insert fails or if TypeGamePlan matches no case. Rows inserted
        /// before the failing step are not deleted here. Example: the criteria insert gives id 7
        /// and the offensive insert gives id 12, so the plan gets Id 12 and IdCriteria 7.
        /// </summary>
        public SqlGamePlan DoAddGamePlanCriteria(SqlGamePlanCriteria sqlCriteria, ulong idWorld)
        {
            SqlGamePlan plan = new SqlGamePlan();
            StatusInfo info = Server.Sql.SqlQuery.Insert<SqlTableGamePlanCriteria, SqlGamePlanCriteria>(sqlCriteria, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
            if (info.Status)
            {
                // Starts as a failure so a TypeGamePlan outside OFFENSE, DEFENSE and SPECIAL makes the method
                // return null.
                StatusInfo info2 = new StatusInfo("Failed");
                switch (sqlCriteria.TypeGamePlan)
                {
                    case TypeGamePlan.OFFENSE:
                        info2 = Server.Sql.SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                        break;

                    case TypeGamePlan.DEFENSE:
                        info2 = Server.Sql.SqlQuery.Insert<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(new SqlGamePlanDefensive(sqlCriteria.IdTeam, sqlCriteria.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                        break;

                    case TypeGamePlan.SPECIAL:
                        // A special plan needs two rows. The special row's id goes to IdSpecial,
                        // and the offensive row inserted after it supplies plan.Id. If the special
                        // insert fails, the offensive insert is skipped and info2 keeps the
                        // failure.
                        info2 = Server.Sql.SqlQuery.Insert<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(new SqlGamePlanSpecial(sqlCriteria.IdTeam, sqlCriteria.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                        if (info2.Status)
                        {
                            plan.IdSpecial = info2.Id;
                            info2 = Server.Sql.SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
                        }
                        break;
                }
                if (info2.Status)
                {
                    plan.Id = info2.Id;
                    plan.IdCriteria = new ulong?(info.Id);
                    plan.IdTeam = new ulong?(sqlCriteria.IdTeam);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            return plan;
        }

        /// <summary>
        /// Returns at once, and the result arrives only through Completed. The operation is created
        /// here, on the calling thread, so that it captures that thread's synchronization context.
        /// </summary>
        public void DoWork(SqlGamePlanCriteria sqlCriteria, object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) =>
            {
                this.PerformWork(sqlCriteria, userState, idWorld);
            }));
        }

        /// <summary>
        /// If the world has no eGamePlan purchase, the result is null and no game plan table is
        /// touched. Handlers cannot tell this null apart from a failed insert.
        /// </summary>
        private void PerformWork(SqlGamePlanCriteria sqlCriteria, object userState, ulong idWorld)
        {
            SqlGamePlan result = new SqlGamePlan();
            SqlFilterPurchase filter = new SqlFilterPurchase {
                TypePurchase = new TypePurchase?(TypePurchase.eGamePlan)
            };
            SqlDictionaryPurchase purchase = Server.Sql.SqlQuery.Select<SqlTablePurchase, SqlDictionaryPurchase>(filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
            if (purchase.Data.Count == 0)
            {
                this.PostCompleted(null, userState);
                return;
            }
            result = this.DoAddGamePlanCriteria(sqlCriteria, idWorld);
            this.PostCompleted(result, userState);
        }

        /// <summary>
        /// PostOperationCompleted marshals the callback to the captured context and ends the
        /// operation. The result travels as the state object and is cast back inside the callback.
        /// </summary>
        private void PostCompleted(SqlGamePlan result, object userState)
        {
            this.op.PostOperationCompleted(new SendOrPostCallback((o) =>
            {
                this.OnCompleted(new AddGamePlanCriteriaCompletedEventArgs((SqlGamePlan) o, userState));
            }), result);
        }

        /// <summary>
        /// The delegate is copied to a local first. This way, a handler removed by another thread
        /// between the check and the call cannot cause a NullReferenceException.
        /// </summary>
        protected virtual void OnCompleted(AddGamePlanCriteriaCompletedEventArgs e)
        {
            EventHandler<AddGamePlanCriteriaCompletedEventArgs> addGamePlanCriteriaOperationCompleted = this.AddGamePlanCriteriaOperationCompleted;
            if (addGamePlanCriteriaOperationCompleted != null)
            {
                addGamePlanCriteriaOperationCompleted(this, e);
            }
        }
    }
}
