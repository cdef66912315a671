using System.Windows.Controls;
using Client.DataView;
using Client.Utils;
using Server.Sql.Object;

namespace Client
{
    /// <summary>
    /// The transfer offer panel of PlayerSummary, over TransfertView: the offer the manager's
    /// team makes for the player shown, a new one while none is saved.
    /// </summary>
    public partial class TransfertOffer : UserControl
    {
        public TransfertView View { get { return this.Resources["TransfertViewDS"] as TransfertView; } }
        public PlayerSummary Owner { get; private set; }

        public TransfertOffer()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public void Init(ulong idPlayer, SqlTransfert transfert, PlayerSummary owner)
        {
            Owner = owner;
            View.Transfert = transfert ?? new SqlTransfert { IdPlayer = idPlayer, IdTeam = Identifier.Instance.IdTeam, IdWorld = Identifier.Instance.IdWorld, IsOffer = true };
        }
    }
}
