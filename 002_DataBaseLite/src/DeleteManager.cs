/*
 * Removes a world's data on a thread-pool thread and reports back through Completed. PerformWork
 * deletes the world's local .db file and sets the MultiBase world parameter to 0. It then reads
 * the world address entries through the common connection and deletes the entry for this world.
 * Finally it posts a default StatusInfo through the AsyncOperation that DoWork captured, so
 * Completed is raised on the synchronization context that was current when DoWork ran.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Threading;
using Server.Tool;
using Server.Sql;
using Server.Sql.Table;
using Server.Sql.Object;
using Server.Sql.Filter;
using DataBaseLite.Handler;
using System.ComponentModel;
using System.IO;
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.DeleteManagerHandler.
    /// </summary>
    public class DeleteManager
    {
        /// <summary>
        /// Holds the operation created by the latest DoWork call; PostCompleted reports through it,
        /// so each instance carries one pending call at a time.
        /// </summary>
        private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
        public event EventHandler<DeleteManagerCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.DeleteManagerHandler.DoWork.
        /// </summary>
        public void DoWork(SqlManager sqlManager, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlManager));
        }

        void PerformWork(object userState, SqlManager sqlManager)
        {
            StatusInfo result = new StatusInfo();

            // The path is the ApplicationData folder, a fixed subfolder path, then the world id
            // and ".db". File.Delete does nothing when the file is absent, but it throws if the
            // folder is missing, and Completed then never fires.
            File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\ExampleStudio\FrontPageSportsFootball\FootUsWorld" + sqlManager.IdWorld + @".db");
            MultiBase.Instance.SetWorldParameter(0UL);

            SqlDictionaryWorldAddress sqlDictionaryWorldAddress = (SqlDictionaryWorldAddress)SqlQuery.Select<SqlTableWorldAddress, SqlDictionaryWorldAddress>(new SqlFilter(), DBConfig.DBConfig.ConnectionParametersCommon);
            // The address dictionary is keyed by world id, so the delete runs only when an entry
            // for this world exists.
            if (sqlDictionaryWorldAddress.Data.ContainsKey(sqlManager.IdWorld.Value))
                SqlQuery.Delete<SqlTableWorldAddress>(sqlDictionaryWorldAddress.Data[sqlManager.IdWorld.Value], DBConfig.DBConfig.ConnectionParametersCommon);

            PostCompleted(result, userState);
        }

        void PostCompleted(StatusInfo result, object userState)
        {
            op.PostOperationCompleted(o => OnCompleted(new DeleteManagerCompletedEventArgs((StatusInfo)o, userState)), (StatusInfo)result);
        }

        protected virtual void OnCompleted(DeleteManagerCompletedEventArgs e)
        {
            EventHandler<DeleteManagerCompletedEventArgs> handler = Completed;
            if (handler != null)
                handler(this, e);
        }
    }
}
