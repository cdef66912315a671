/*
 * Loads the current world's transactions for the current season into a bound list. UpdatePage
 * sends one request per call; when it completes, TransactionList is rebuilt latest day first, one
 * TransactionRow each, and then OnSelectTransactionDone is raised.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of Transactions: the world's transactions of the current season, latest first
    /// (SelectTransaction).
    /// </summary>
    public class TransactionsView : DataView
    {
        public delegate void SelectTransactionDone();

        public event SelectTransactionDone OnSelectTransactionDone;

        public ObservableCollection<TransactionRow> TransactionList { get; private set; }

        public TransactionsView()
        {
            TransactionList = new ObservableCollection<TransactionRow>();
        }

        public void UpdatePage()
        {
            SelectTransaction select = new SelectTransaction();
            select.Completed += (sender, e) =>
            {
                // The list is cleared before the error check, so a failed load shows an empty list
                // rather than the previous rows.
                TransactionList.Clear();
                if (e.Error == null && e.Result != null)
                    foreach (SqlTransaction transaction in e.Result.Data.Values.OrderByDescending(t => t.Day))
                        TransactionList.Add(new TransactionRow(transaction));
                // Raised on failure too, so listeners learn that the load has ended.
                if (OnSelectTransactionDone != null)
                    OnSelectTransactionDone();
            };
            select.DoWork(new SqlFilterTransaction { IdWorld = Identifier.Instance.IdWorld, Season = Identifier.Instance.Season }, this);
        }
    }
}
