/*
 * Runs database reads and writes for games, per-game player info, training, formations and player
 * game knowledge on thread-pool threads, and reports each result through a Completed event. Each
 * class follows one path: DoWork creates an AsyncOperation on the calling thread and queues
 * PerformWork. PerformWork runs the query against the database settings of the given world, and
 * PostCompleted hands the result to the operation so that OnCompleted raises Completed in the
 * caller's synchronization context. The two writing classes use one connection and one transaction
 * per call: they commit only when every step succeeded, otherwise roll back, and report a
 * StatusInfo.
 */
namespace DataBaseLite
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
	using Server.Sql.FullObject;
	using Server.Tool;
	using Server.Sql.Table;
	using Server.Sql;
	using Server.Sql.Specific;
	using Server.Sql.Object;
	using Server.Sql.Filter;
	using Tool;
	using DataBaseLite.DBConfig;

    public class GetSilverGame
    {
        /// <summary>
        /// Set by DoWork and read by PostCompleted on the worker thread. Because it is one field,
        /// an instance holds a single pending operation, so a new DoWork should wait until
        /// Completed fires for the previous one.
        /// </summary>
        private AsyncOperation op;

        public event EventHandler<GetSilverGameCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.FullObject.SqlFullGame sqlGame, object userState, ulong idWorld)
        {
            // This must run here on the caller's thread, not in the worker, so the operation
            // captures the caller's SynchronizationContext and the completion is marshalled back
            // to it, for example the WPF dispatcher.
            op = AsyncOperationManager.CreateOperation(null);
            // The delegate ignores its state argument and uses the captured parameters instead.
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(sqlGame, userState, idWorld); });
        }

        private void PerformWork(Server.Sql.FullObject.SqlFullGame sqlGame, object userState, ulong idWorld)
        {
            SqlPlaybookDisplay sqlHandler = new SqlPlaybookDisplay();
            // The game's Id and IdFormation are cast to int for the query. An exception thrown
            // here is not caught, so Completed is not raised for that call.
            PostCompleted(sqlHandler.SqlGetSilverGame((int)sqlGame.Id, (int)sqlGame.IdFormation, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(SilverGame result, object userState)
        {
            // The result travels as the state object o and is cast back inside the callback. After
            // this call the operation counts as completed and cannot post again.
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new GetSilverGameCompletedEventArgs((SilverGame)o, userState)); }, result);
        }

        protected virtual void OnCompleted(GetSilverGameCompletedEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            EventHandler<GetSilverGameCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class SelectInfoGamePlayer
    {
        private AsyncOperation op;

        public event EventHandler<SelectInfoGamePlayerCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterInfoGamePlayer filter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(filter, userState, idWorld); });
        }

        private void PerformWork(Server.Sql.Filter.SqlFilterInfoGamePlayer filter, object userState, ulong idWorld)
        {
            // The first generic argument names the table and the second names the dictionary type
            // returned. The world's connection parameters are looked up on the worker thread.
            PostCompleted(SqlQuery.Select<SqlTableInfoGamePlayer, SqlDictionaryInfoGamePlayer>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(SqlDictionaryInfoGamePlayer result, object userState)
        {
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new SelectInfoGamePlayerCompletedEventArgs((SqlDictionaryInfoGamePlayer)o, userState)); }, result);
        }

        protected virtual void OnCompleted(SelectInfoGamePlayerCompletedEventArgs e)
        {
            EventHandler<SelectInfoGamePlayerCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class SaveInfoGamePlayer
    {
        private AsyncOperation op;

        public event EventHandler<SaveInfoGamePlayerCompletedEventArgs> Completed;

        public void DoWork(uint idTeam, uint idGame, List<SqlInfoGamePlayer> listGame, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(idTeam, idGame, listGame, userState, idWorld); });
        }

        private void PerformWork(uint idTeam, uint idGame, List<SqlInfoGamePlayer> listGame, object userState, ulong idWorld)
        {
            // Each call gets its own handler and connection for the world, and closes them before
            // reporting.
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            SqlTableInfoGamePlayer eqt = new SqlTableInfoGamePlayer(sqlHandler);
            // Despite its name, error holds success here: it is true after a successful delete of
            // the team's rows for this game, and it stays true only while every insert succeeds.
            bool error = eqt.Delete(new SqlFilterInfoGamePlayer() { IdTeam = idTeam, IdGame = idGame });

            if (error) // On Enregistre les Playerinfos
            {
                foreach (SqlInfoGamePlayer info in listGame)
                {
                    // Only IdTeam is overwritten, on the caller's own objects, so each item keeps
                    // whatever IdGame it already carries.
                    info.IdTeam = idTeam;
                    if (!eqt.Insert(info))
                    {
                        // The first failed insert stops the loop, and later items are skipped. The
                        // rollback below then undoes the earlier inserts and the delete.
                        error = false;
                        break;
                    }
                }
            }

            // Example: with three items where the second insert fails, error becomes false, the
            // transaction rolls back, and the team's old rows for the game remain.
            if (error) sqlHandler.CommitTransaction();
            else sqlHandler.RollbackTransaction();
            // The connection is closed before the result is posted, so handlers run after the
            // transaction has already been committed or rolled back.
            sqlHandler.TerminateConnection();

            // A failure reports the code ERROR_SAVE_TEAM_GAME; success reports a StatusInfo built
            // with no arguments.
            if(!error) PostCompleted(new StatusInfo("ERROR_SAVE_TEAM_GAME"), userState);
            else PostCompleted(new StatusInfo(), userState);
        }

        private void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new SaveInfoGamePlayerCompletedEventArgs((StatusInfo)o, userState)); }, result);
        }

        protected virtual void OnCompleted(SaveInfoGamePlayerCompletedEventArgs e)
        {
            EventHandler<SaveInfoGamePlayerCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class SelectTraining
    {
        private AsyncOperation op;

        public event EventHandler<SelectTrainingCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterTraining sqlFilter, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(sqlFilter, userState); });
        }

        private void PerformWork(Server.Sql.Filter.SqlFilterTraining sqlFilter, object userState)
        {
            // This class takes no idWorld argument. The world comes from sqlFilter.IdWorld, so the
            // filter must have it set before DoWork is called.
            PostCompleted(SqlQuery.Select<SqlTableTraining, SqlDictionaryTraining>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(sqlFilter.IdWorld.Value)), userState);
        }

        private void PostCompleted(SqlDictionaryTraining result, object userState)
        {
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new SelectTrainingCompletedEventArgs((SqlDictionaryTraining)o, userState)); }, result);
        }

        protected virtual void OnCompleted(SelectTrainingCompletedEventArgs e)
        {
            EventHandler<SelectTrainingCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class RegisterTraining
    {
        private AsyncOperation op;

        public event EventHandler<RegisterTrainingCompletedEventArgs> Completed;

        /// <summary>
        /// No userState is taken, so the completion args carry only the StatusInfo.
        /// </summary>
        public void DoWork(List<SqlTraining> training, List<SqlTraining> oldTraining, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(training, oldTraining, idWorld); });
        }

        private void PerformWork(List<SqlTraining> training, List<SqlTraining> oldTraining, ulong idWorld)
        {
            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(idWorld);
            StatusInfo result = new StatusInfo();
            sqlHandler.OpenConnection();
            sqlHandler.StartTransaction();

            SqlTableTraining ST = new SqlTableTraining(sqlHandler);
            // Every old entry is deleted before any new one is inserted, all inside one
            // transaction. The first failed delete records ERROR_DELETE_TRAINING and stops the
            // loop.
            foreach (SqlTraining SingleTraining in oldTraining)
                if (!(ST.Delete(SingleTraining)))
                {
                    result = new StatusInfo("ERROR_DELETE_TRAINING");
                    break;
                }

            // Inserts run only while result.Status still reports the success state it was given at
            // creation, so a failed delete skips every insert.
            if (result.Status)
                foreach (SqlTraining SingleTraining in training)
                    if (!ST.Insert(SingleTraining))
                    {
                        result = new StatusInfo("ERROR_INSERT_TRAINING");
                        break;
                    }

            // Example: two old entries delete fine, then the third new entry fails to insert. The
            // result is ERROR_INSERT_TRAINING and the rollback restores the two deleted entries.
            if (result.Status) sqlHandler.CommitTransaction();
            else sqlHandler.RollbackTransaction();

            sqlHandler.TerminateConnection();
            // Posted after the connection is terminated, with the delete or insert error code, or
            // the default status when everything succeeded.
            PostCompleted(result);
        }

        private void PostCompleted(StatusInfo result)
        {
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new RegisterTrainingCompletedEventArgs((StatusInfo)o)); }, result);
        }

        protected virtual void OnCompleted(RegisterTrainingCompletedEventArgs e)
        {
            EventHandler<RegisterTrainingCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class SelectFormation
    {
        public event EventHandler<SelectFormationCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterFormation filter, object userState, ulong idWorld)
        {
            // Unlike the other classes, op is kept local and passed through to PostCompleted. Each
            // DoWork call therefore owns its own operation, and overlapping calls on one instance
            // complete independently.
            AsyncOperation op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(filter, userState, idWorld, op); });
        }

        private void PerformWork(Server.Sql.Filter.SqlFilterFormation filter, object userState, ulong idWorld, AsyncOperation op)
        {
            PostCompleted(SqlQuery.Select<SqlTableFormation, SqlDictionaryFormation>(filter, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState, op);
        }

        private void PostCompleted(SqlDictionaryFormation result, object userState, AsyncOperation op)
        {
            // The op parameter here is the one created by the matching DoWork call, so each result
            // goes back through its own operation.
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new SelectFormationCompletedEventArgs((SqlDictionaryFormation)o, userState)); }, result);
        }

        protected virtual void OnCompleted(SelectFormationCompletedEventArgs e)
        {
            EventHandler<SelectFormationCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }

    public class SelectPlayerGameKnowledge
    {
        private AsyncOperation op;

        public event EventHandler<SelectPlayerGameKnowledgeCompletedEventArgs> Completed;

        public void DoWork(Server.Sql.Filter.SqlFilterPlayerGameKnowledge filter, object userState, ulong idWorld)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(delegate(object o) { PerformWork(filter, userState, idWorld); });
        }

        private void PerformWork(Server.Sql.Filter.SqlFilterPlayerGameKnowledge sqlFilter, object userState, ulong idWorld)
        {
            // Same select pattern as SelectInfoGamePlayer, with the knowledge table and dictionary
            // types. The world's parameters are resolved from idWorld on the worker thread.
            PostCompleted(SqlQuery.Select<SqlTablePlayerGameKnowledge, SqlDictionaryPlayerGameKnowledge>(sqlFilter, DBConfig.DBConfig.GetWorldParameter(idWorld)), userState);
        }

        private void PostCompleted(SqlDictionaryPlayerGameKnowledge result, object userState)
        {
            op.PostOperationCompleted(delegate(object o) { OnCompleted(new SelectPlayerGameKnowledgeCompletedEventArgs((SqlDictionaryPlayerGameKnowledge)o, userState)); }, result);
        }

        protected virtual void OnCompleted(SelectPlayerGameKnowledgeCompletedEventArgs e)
        {
            EventHandler<SelectPlayerGameKnowledgeCompletedEventArgs> handler = Completed;
            if (handler != null) handler(this, e);
        }
    }
}
