/*
 * Builds the salary rows of the current team from the roster that PlayerCommon hands back, one row
 * per player with his contract's salary and end season. BuyBudget asks the data service to buy
 * budget money and rebuilds the rows when that call completes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of Salaries: the team's players with their contract's salary and end, and the
    /// money bought into the team's budget (BuyBudget).
    /// </summary>
    public class SalariesView : DataView
    {
        private LocalizedString _buyMoney;

        public ObservableCollection<SalariesRow> SalariesRowList { get; private set; }

        public SalariesView()
        {
            SalariesRowList = new ObservableCollection<SalariesRow>();
        }

        public LocalizedString BuyMoney
        {
            get { return _buyMoney; }
            set { _buyMoney = value; RaisePropertyChanged("BuyMoney"); }
        }

        public void UpdatePlayerList()
        {
            // A team id of 0 means no team is chosen, and the rows are left as they were.
            if (Identifier.Instance.IdTeam == 0)
                return;
            PlayerCommon.Instance.GetDictionary((dic, data) =>
            {
                // The list is cleared inside the callback, so each answer replaces the rows rather
                // than adding to them.
                SalariesRowList.Clear();
                foreach (SqlPlayerJoin player in dic.Data.Values)
                {
                    // Only the first joined contract counts. With no contract the salary is 0 and
                    // the end is empty, and a contract without a salary also gives 0.
                    SqlContract contract = player.SqlObjectJoin.OfType<SqlContract>().FirstOrDefault();
                    SalariesRowList.Add(new SalariesRow
                    {
                        Player = player,
                        Salary = contract == null ? 0 : contract.AnnualSalary ?? 0,
                        EndContract = contract == null ? "" : contract.EndSeason.ToString()
                    });
                }
            }, Identifier.Instance.IdTeam);
        }

        public void BuyBudget()
        {
            BuyBudget buy = new BuyBudget();
            // The rows are rebuilt afterwards so they follow whatever the purchase changed.
            buy.Completed += (sender, e) => UpdatePlayerList();
            buy.DoWork(Identifier.Instance.IdTeam, this, Identifier.Instance.IdWorld);
        }
    }
}
