using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// One transaction row (ChampionsView, transactions.xaml): when, which team and which player,
    /// and what happened to him (Text: "TRANSACTION_" + Type naming Player, in the current language).
    /// </summary>
    public class TransactionRow : AbstractNotityPropertyChanged
    {
        public TransactionRow(SqlTransaction transaction)
        {
            IdTeam = transaction.IdTeam ?? 0;
            TeamName = transaction.TeamName;
            Player = transaction.Name + " " + transaction.Surname;
            Type = transaction.TypeTransaction == null ? "" : ((TypeTransaction)transaction.TypeTransaction.Value).ToString();
            Date = "S" + transaction.Season + " D" + transaction.Day;
            Text = new LocalizedFormatedString("TRANSACTION_" + Type, "$PLAYER", this, "Player");
        }

        public ulong IdTeam { get; private set; }
        public string TeamName { get; private set; }
        public string Player { get; private set; }
        public string Type { get; private set; }
        public string Date { get; private set; }
        public LocalizedFormatedString Text { get; private set; }
    }
}
