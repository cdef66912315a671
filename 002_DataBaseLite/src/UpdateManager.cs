/*
 * Writes a changed manager back to its world database on a thread-pool thread and reports success
 * or failure through Completed on the context captured by DoWork. When bInWorld is false,
 * PerformWork switches MultiBase's world parameter to the manager's world for the update and sets
 * it to 0 afterwards. When bInWorld is true, the parameter is left as the caller set it.
 */
using System;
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
using DataBaseLite.DBConfig;

namespace DataBaseLite
{
    /// <summary>
    /// La classe DataBaseLite.UpdateManagerHandler.
    /// </summary>
	public class UpdateManager
	{
		private AsyncOperation op;

        /// <summary>
        /// Écouteur de l'événement de retour.
        /// </summary>
		public event EventHandler<UpdateManagerCompletedEventArgs> Completed;

        /// <summary>
        /// Création du thread pour DataBaseLite.UpdateManagerHandler.DoWork.
        /// </summary>
        public void DoWork(SqlManager sqlManager, bool bInWorld, object userState)
        {
            op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => PerformWork(userState, sqlManager, bInWorld));
        }

        void PerformWork(object userState, SqlManager sqlManager, bool bInWorld)
        {
            if (!bInWorld)
                MultiBase.Instance.SetWorldParameter(sqlManager.IdWorld.Value);

            SqlHandler sqlHandler = DBConfig.DBConfig.NewSqlHandler(sqlManager.IdWorld.Value);
            sqlHandler.OpenConnection();

            // A default StatusInfo stands for success; it is replaced by one carrying
            // "ERROR_UPDATE_MANAGER" only when Update returns false.
            StatusInfo result = new StatusInfo();

            SqlTableManager sqlTableManager = new SqlTableManager(sqlHandler);
            if (!sqlTableManager.Update(sqlManager))
                result = new StatusInfo("ERROR_UPDATE_MANAGER");

            sqlHandler.TerminateConnection();

            // This mirrors the condition at the top, so the parameter is reset only when this call
            // set it; an exception earlier in PerformWork skips this reset.
            if (!bInWorld)
                MultiBase.Instance.SetWorldParameter(0UL);

            PostCompleted(result, userState);
        }

        void PostCompleted(StatusInfo result, object userState)
		{
			op.PostOperationCompleted(o => OnCompleted(new UpdateManagerCompletedEventArgs((StatusInfo)o, userState)), (StatusInfo)result);
		}

		protected virtual void OnCompleted(UpdateManagerCompletedEventArgs e)
		{
			EventHandler<UpdateManagerCompletedEventArgs> handler = Completed;
			if (handler != null)
				handler(this, e);
		}
	}
}
