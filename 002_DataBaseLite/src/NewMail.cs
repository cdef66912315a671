/*
 * Stores a new mail, plus one recipient row per distinct target team, in a single transaction off
 * the calling thread. DoWork captures the synchronization context in op and queues PerformWork.
 * PerformWork inserts the mail and then the recipients, commits only if every insert succeeded and
 * otherwise rolls back. It closes the connection in a finally block before PostCompleted raises
 * Completed on the captured context. On success the StatusInfo carries the new mail id.
 */
namespace DataBaseLite
{
    using Server.Sql;
    using Server.Sql.Object;
    using Server.Sql.Table;
    using Server.Tool;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ServiceModel;
    using System.Threading;

    public class NewMail
    {
        private AsyncOperation op;
        private EventHandler<NewMailCompletedEventArgs> completed;

        public event EventHandler<NewMailCompletedEventArgs> Completed
        {
            // Retries the Combine until CompareExchange finds completed unchanged, so concurrent
            // subscribers are not lost.
            add
            {
                EventHandler<NewMailCompletedEventArgs> current = this.completed;
                EventHandler<NewMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<NewMailCompletedEventArgs> updated = (EventHandler<NewMailCompletedEventArgs>) Delegate.Combine(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<NewMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
            remove
            {
                EventHandler<NewMailCompletedEventArgs> current = this.completed;
                EventHandler<NewMailCompletedEventArgs> comparand;
                do
                {
                    comparand = current;
                    EventHandler<NewMailCompletedEventArgs> updated = (EventHandler<NewMailCompletedEventArgs>) Delegate.Remove(comparand, value);
                    current = Interlocked.CompareExchange<EventHandler<NewMailCompletedEventArgs>>(ref this.completed, updated, comparand);
                }
                while (current != comparand);
            }
        }

        public void DoWork(SqlNewMail mail)
        {
            this.op = AsyncOperationManager.CreateOperation(null);
            ThreadPool.QueueUserWorkItem(o => this.PerformWork(mail));
        }

        private void PerformWork(SqlNewMail mail)
        {
            // Starts as a default StatusInfo; failures below replace it with one built from an
            // error message.
            StatusInfo result = new StatusInfo();
            SqlHandler sqlHandler = DataBaseLite.DBConfig.DBConfig.NewSqlHandler();
            sqlHandler.OpenConnection();
            try
            {
            sqlHandler.StartTransaction();
            // Date is stamped with the local time on the worker thread, not taken from mail.
            SqlMail objectDataToInsert = new SqlMail {
                Date = new DateTime?(DateTime.Now),
                IdFromTeam = new ulong?(mail.FromTeamId),
                Subject = mail.Subject,
                Mail = mail.Mail
            };
            Server.Sql.Table.SqlTableMail tableMail = new Server.Sql.Table.SqlTableMail();
            tableMail.SetSqlHandler(sqlHandler);
            if (!tableMail.Insert(objectDataToInsert))
            {
                result = new StatusInfo("ERROR_INSERT_NEW_MAIL TEAMID = " + mail.FromTeamId);
            }
            else
            {
                // The id is read back from objectDataToInsert after Insert, and the recipient rows
                // reference that same value.
                result.Id = objectDataToInsert.Id;
            }
            if (result.Status)
            {
                // Tracks the teams already given a row, so a repeated id yields one recipient:
                // IdToTeams {4, 9, 4} inserts rows for 4 and 9 only. An empty IdToTeams commits
                // the mail with no recipients.
                List<ulong> addedTeams = new List<ulong>(10);
                foreach (ulong idTeam in mail.IdToTeams)
                {
                    if (!addedTeams.Contains(idTeam))
                    {
                        SqlMailRecipient recipient = new SqlMailRecipient {
                            IdMail = new ulong?(objectDataToInsert.Id),
                            IdToTeam = new ulong?(idTeam),
                            Recept = false
                        };
                        Server.Sql.Table.SqlTableMailRecipient tableRecipient = new Server.Sql.Table.SqlTableMailRecipient();
                        tableRecipient.SetSqlHandler(sqlHandler);
                        if (!tableRecipient.Insert(recipient))
                        {
                            result = new StatusInfo("ERROR_INSERT_NEW_MAIL_RECIPIENT MAILID = " + objectDataToInsert.Id);
                            // Stops at the first failed recipient; the rollback below then also
                            // discards the mail row and any recipients already inserted.
                            break;
                        }
                        addedTeams.Add(idTeam);
                    }
                }
            }
            if (result.Status)
            {
                sqlHandler.CommitTransaction();
            }
            else
            {
                sqlHandler.RollbackTransaction();
            }
            }
            catch (Exception)
            {
                // Any exception becomes an error status. The rollback is attempted with its own
                // exception swallowed, so the finally block and the completion post still run.
                result = new StatusInfo("ERROR_INSERT_NEW_MAIL TEAMID = " + mail.FromTeamId);
                try
                {
                    sqlHandler.RollbackTransaction();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
            sqlHandler.TerminateConnection();
            }
            this.PostCompleted(result);
        }

        private void PostCompleted(StatusInfo result)
        {
            this.op.PostOperationCompleted(o => this.OnCompleted(new NewMailCompletedEventArgs((StatusInfo) o)), result);
        }

        /// <summary>
        /// Reads completed once into a local so that an unsubscribe on another thread cannot null
        /// it between the check and the call.
        /// </summary>
        protected virtual void OnCompleted(NewMailCompletedEventArgs e)
        {
            EventHandler<NewMailCompletedEventArgs> handler = this.completed;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
