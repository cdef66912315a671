using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The transfer offer panel of PlayerSummary, over TransfertView: the offer the manager's
    /// team makes for the player shown, a new one while none is saved.
    /// </summary>
    public class TransfertOffer : UserControl
    {
        public TransfertView View { get; private set; }
        public PlayerSummary Owner { get; private set; }

        public TransfertOffer()
        {
            View = new TransfertView();
            DataContext = View;
            TextBlock summary = new TextBlock();
            summary.SetBinding(TextBlock.TextProperty, new Binding("LabelSummary"));
            Content = summary;
        }

        public void Init(ulong idPlayer, SqlTransfert transfert, PlayerSummary owner)
        {
            Owner = owner;
            View.Transfert = transfert ?? new SqlTransfert { IdPlayer = idPlayer, IdTeam = Identifier.Instance.IdTeam, IdWorld = Identifier.Instance.IdWorld, IsOffer = true };
        }
    }
}
