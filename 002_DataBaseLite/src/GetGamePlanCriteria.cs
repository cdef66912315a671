/*
 * Finds a team's game-plan criteria rows for one plan type in a given world, creating them when
 * none exist, on a thread-pool thread, and reports the result through the Completed event. DoWork
 * captures the caller's synchronization context in op before it queues PerformWork. PerformWork
 * selects, and on an empty result calls DoAddGamePlanCriteria and then selects again by the new
 * id. PostCompleted marshals the dictionary back to the captured context, where OnCompleted raises
 * Completed with the caller's userState.
 */
namespace DataBaseLite
{
    using DataBaseLite.DBConfig;
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;

    public class GetGamePlanCriteria
    {
        /// <summary>
        /// Replaced on every DoWork call; PostCompleted uses whichever operation is stored when the
        /// queued work finishes.
        /// </summary>
        private AsyncOperation op;
        public event EventHandler<GetGamePlanCriteriaCompletedEventArgs> Completed;
        public void DoWork(SqlFilterGamePlanCriteria filter, object userState, ulong idWorld)
        {
            // CreateOperation runs on the calling thread before queuing so completion is
            // marshalled to that thread's synchronization context, or to the thread pool when it
            // has none.
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState, idWorld));
        }

        /// <summary>
        /// Synchronous select that PerformWork uses for the first lookup; idWorld selects the
        /// connection parameters passed to SqlQuery.
        /// </summary>
        public SqlDictionaryGamePlanCriteria SelectGamePlanCriteria(SqlFilterGamePlanCriteria filter, ulong idWorld)
        {
            return SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
        }

        /// <summary>
        /// Inserts the criteria row, then the plan row for its type, keyed by team and
        /// sqlCriteria.Id. Returns a filled SqlGamePlan, or null as soon as an insert reports a
        /// false Status. SPECIAL inserts both a special and an offensive row.
        /// </summary>
        public SqlGamePlan DoAddGamePlanCriteria(SqlGamePlanCriteria sqlCriteria, ulong idWorld)
        {
            SqlGamePlan result = new SqlGamePlan();
            StatusInfo statusInfoResult = SqlQuery.Insert<SqlTableGamePlanCriteria, SqlGamePlanCriteria>(sqlCriteria, DBConfig.DBConfig.GetWorldParameter(idWorld));
            if (statusInfoResult.Status)
            {
                // Stays in place when TypeGamePlan matches none of the three cases, and the
                // outcome then rests on this placeholder's Status.
                StatusInfo statusInfoResultType = new StatusInfo("Failed");
                switch (sqlCriteria.TypeGamePlan)
                {
                    case TypeGamePlan.OFFENSE:
                        {
                            // GamePlanOffensive
                            statusInfoResultType = SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.GetWorldParameter(idWorld));
                            break;
                        }
                    case TypeGamePlan.DEFENSE:
                        {
                            // GamePlanDefensive
                            statusInfoResultType = SqlQuery.Insert<SqlTableGamePlanDefensive, SqlGamePlanDefensive>(new SqlGamePlanDefensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.GetWorldParameter(idWorld));
                            break;
                        }
                    case TypeGamePlan.SPECIAL:
                        {
                            // GamePlanSpecial
                            statusInfoResultType = SqlQuery.Insert<SqlTableGamePlanSpecial, SqlGamePlanSpecial>(new SqlGamePlanSpecial(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.GetWorldParameter(idWorld));
                            if (statusInfoResultType.Status)
                            {
                                // The special row's id is saved here because statusInfoResultType
                                // is overwritten by the offensive insert that follows; if that
                                // insert fails, the method still returns null.
                                result.IdSpecial = statusInfoResultType.Id;
                                // GamePlanOffensive
                                statusInfoResultType = SqlQuery.Insert<SqlTableGamePlanOffensive, SqlGamePlanOffensive>(new SqlGamePlanOffensive(sqlCriteria.IdTeam, sqlCriteria.Id), DBConfig.DBConfig.GetWorldParameter(idWorld));
                            }
                            break;
                        }
                }

                if (statusInfoResultType.Status)
                {
                    // Id comes from the last plan-row insert, so for SPECIAL it is the offensive
                    // row's id and the special row's id lives only in IdSpecial.
                    result.Id                = statusInfoResultType.Id;
                    result.IdCriteria       =  statusInfoResult.Id;
                    result.IdTeam           =  sqlCriteria.IdTeam;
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
            return result;
        }

        private void PerformWork(SqlFilterGamePlanCriteria filter, object userState, ulong idWorld)
        {
            SqlDictionaryGamePlanCriteria sqlListGamPlanCriteria = SelectGamePlanCriteria(filter, idWorld);

            // Creation happens only on an empty match; existing rows are reported as selected.
            if (sqlListGamPlanCriteria.Data.Count == 0)
            {
                // Add
                SqlGamePlanCriteria sqlCriteria = new SqlGamePlanCriteria();
                // Nullable .Value throws InvalidOperationException when IdTeam or TypeGamePlan is
                // null, so a request that may create rows needs both set.
                sqlCriteria.IdTeam = filter.IdTeam.Value;
                sqlCriteria.TypeGamePlan = filter.TypeGamePlan.Value;

                SqlGamePlan gamePlan = DoAddGamePlanCriteria(sqlCriteria, idWorld);
                if (gamePlan != null)
                {
                    // Narrows the caller's own filter object to the new criteria id so that the
                    // second select returns the created row.
                    filter.Id = gamePlan.IdCriteria;

                    sqlListGamPlanCriteria = SqlQuery.Select<SqlTableGamePlanCriteria, SqlDictionaryGamePlanCriteria>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld));
                }
                else
                {
                    // A new empty dictionary carries the error status, so handlers still receive a
                    // non-null result.
                    sqlListGamPlanCriteria = new SqlDictionaryGamePlanCriteria();
                    sqlListGamPlanCriteria.StatusInfoValue = new StatusInfo("ERROR_ADD_CRITERIA");
                }
            }
            this.PostCompleted(sqlListGamPlanCriteria, userState);
        }

        private void PostCompleted(SqlDictionaryGamePlanCriteria result, object userState)
        {
            // The result travels as PostOperationCompleted's state argument and is cast back in
            // the callback. That callback runs on the captured context, and posting it also ends
            // op.
            this.op.PostOperationCompleted(o => this.OnCompleted(new GetGamePlanCriteriaCompletedEventArgs((SqlDictionaryGamePlanCriteria)o, userState)), result);
        }

        protected virtual void OnCompleted(GetGamePlanCriteriaCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
