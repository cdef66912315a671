/*
 * Looks up the names of up to two skills in one world's database on a background thread. DoWork
 * captures an AsyncOperation and queues PerformWork. PerformWork opens a handler for the given
 * world, queries each nonzero id as a unique skill and closes the connection. It then posts both
 * names through the operation, so Completed fires on the caller's context.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.ServiceModel;
using Server.Sql;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Sql.Filter;
using Server.Sql.Tool.Stat;
using DataBaseLite.DBConfig;
using DataBaseLite.Handler;

namespace DataBaseLite
{
    public class SelectPlayerSkillsName
    {
        private AsyncOperation op;

        public event EventHandler<SelectSelectPlayerSkillsNameCompletedEventArgs> Completed;

        public void DoWork(ulong id1, ulong id2, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => { this.PerformWork(id1, id2, idWorld); });
        }

        private void PerformWork(ulong id1, ulong id2, ulong idWorld)
        {
            SqlHandler handler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            handler.OpenConnection();
            SqlSkill skill1 = null;
            SqlSkill skill2 = null;
            // An id of 0 means no skill and skips the query, leaving that name empty.
            if (id1 != 0)
            {
                SqlFilterSkill filter = new SqlFilterSkill() { Id = id1 };
                skill1 = SqlQuery.SelectUnique<SqlSkill, SqlTableSkill>(filter, handler);
            }
            if (id2 != 0)
            {
                SqlFilterSkill filter = new SqlFilterSkill() { Id = id2 };
                skill2 = SqlQuery.SelectUnique<SqlSkill, SqlTableSkill>(filter, handler);
            }
            handler.TerminateConnection();
            // Advanced Completion Pattern.
            if (skill2 != null)
            {
                PostCompleted(skill1 != null ? skill1.Name : string.Empty, skill2.Name);
                return;
            }
            if (skill1 != null)
            {
                PostCompleted(skill1.Name, string.Empty);
                return;
            }
            PostCompleted(string.Empty, string.Empty);
        }

        private void PostCompleted(string result1, string result2)
        {
            // The state argument, result1, is ignored by the lambda; both names reach the event
            // args through the captured parameters.
            op.PostOperationCompleted(o => OnCompleted(new SelectSelectPlayerSkillsNameCompletedEventArgs(null, false, null) { Result1 = result1, Result2 = result2 }), result1);
        }

        protected virtual void OnCompleted(SelectSelectPlayerSkillsNameCompletedEventArgs e)
        {
            if (this.Completed != null)
                this.Completed(this, e);
        }
    }
}
