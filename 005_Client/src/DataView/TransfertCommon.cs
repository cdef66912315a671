/*
 * Builds the one-line summary of a transfer offer: the draft turns come first, then the players,
 * joined with " + ". A null offer gives the localized no-transfer message instead.
 */
using System.Text;
using Server.Sql;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>The summary line of a transfer offer: the draft turn and the players it gives.</summary>
    public static class TransfertCommon
    {
        public static string GetTransfertSummary(SqlTransfert transfert)
        {
            if (transfert == null)
                return LocalizationLib.Localization.FormatString("NO_TRANFERT_ON_THIS_PLAYER");
            StringBuilder sb = new StringBuilder();
            if (transfert.DraftTurnMain != null)
                sb.Append("Turn " + transfert.DraftTurnMain);
            // Option values are added only when their option is AJOIN.
            if (transfert.DraftTurnOption == TransfertOption.AJOIN && transfert.DraftTurnOptionValue != null)
                sb.Append(" + Turn " + transfert.DraftTurnOptionValue);
            // The separator goes in only when a turn already began the line: main turn 2 and a
            // player give "Turn 2 + " and the player, while a player alone gives just the player.
            if (transfert.DraftPlayerMain != null)
                sb.Append((sb.Length > 0 ? " + " : "") + transfert.DraftPlayerMain);
            if (transfert.DraftPlayerOption == TransfertOption.AJOIN && transfert.DraftPlayerOptionValue != null)
                sb.Append(" + " + transfert.DraftPlayerOptionValue);
            return sb.ToString();
        }
    }
}
