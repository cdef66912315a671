/*
 * Builds a player table with seven joins, runs one select over it for a given world on a thread
 * pool thread, and reports the dictionary through Completed. DoWork captures the synchronization
 * context in op. PerformWork takes the world id as a separate argument rather than from the
 * filter. PostCompleted posts OnCompleted, with the result and userState, to that context.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Filter;
    using Server.Sql.Join;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using System;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    public class SelectPlayerJoin
    {
        private AsyncOperation op;
        private EventHandler<SelectPlayerJoinCompletedEventArgs> completed;

        public event EventHandler<SelectPlayerJoinCompletedEventArgs> Completed
        {
            // Lock-free subscribe; the loop retries whenever another thread replaced completed
            // between the read and the CompareExchange.
            add
            {
                EventHandler<SelectPlayerJoinCompletedEventArgs> current = this.completed;
                EventHandler<SelectPlayerJoinCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectPlayerJoinCompletedEventArgs> updated = (EventHandler<SelectPlayerJoinCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectPlayerJoinCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<SelectPlayerJoinCompletedEventArgs> current = this.completed;
                EventHandler<SelectPlayerJoinCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<SelectPlayerJoinCompletedEventArgs> updated = (EventHandler<SelectPlayerJoinCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<SelectPlayerJoinCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        /// <summary>
        /// idWorld selects the connection parameters, so the filter does not need to carry a world
        /// id.
        /// </summary>
        public void DoWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(filter, userState, idWorld));
        }

        private void PerformWork(SqlFilterPlayerJoin filter, object userState, ulong idWorld)
        {
            // A fresh table per call keeps these joins from piling up across DoWork calls. Every
            // join must be added before the table is passed to Select.
            SqlTablePlayerJoin table = new SqlTablePlayerJoin();
            table.AddJoin<SqlJoinContract>(new SqlJoinContract(true));
            table.AddJoin<SqlJoinTransfer>(new SqlJoinTransfer());
            table.AddJoin<SqlJoinPlayerFace>(new SqlJoinPlayerFace());
            table.AddJoin<SqlJoinPlayerMore>(new SqlJoinPlayerMore());
            table.AddJoin<SqlJoinPlayerGroup>(new SqlJoinPlayerGroup());
            table.AddJoin<SqlJoinPlayerInjury>(new SqlJoinPlayerInjury());
            table.AddJoin<SqlJoinPlayerSuspension>(new SqlJoinPlayerSuspension());
            // This Select overload takes the configured table instance rather than a table type
            // parameter, so the joins above take part in the query.
            SqlDictionaryPlayerJoin result = SqlQuery.Select<SqlDictionaryPlayerJoin>(table, filter, DataBaseLite.DBConfig.DBConfig.GetWorldParameter(idWorld));
            this.PostCompleted(result, userState);
        }

        private void PostCompleted(SqlDictionaryPlayerJoin result, object userState)
        {
            // The dictionary travels as the post's state and is cast back; userState returns to
            // the caller unchanged.
            this.op.PostOperationCompleted(o => this.OnCompleted(new SelectPlayerJoinCompletedEventArgs((SqlDictionaryPlayerJoin) o, userState)), result);
        }

        protected virtual void OnCompleted(SelectPlayerJoinCompletedEventArgs e)
        {
            // The local copy avoids a null delegate if the last handler is removed on another
            // thread between the check and the call.
            EventHandler<SelectPlayerJoinCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
