/*
 * Exposes the player status as a localized string, starting from the available status.
 */
using Client.Utils;

namespace Client.DataView
{
   public class PlayerStatusView : Client.DataView.DataView
   {
      public LocalizedString Status { get; private set; }

      public PlayerStatusView()
      {
         this.Status = new LocalizedString(PlayerStatus.Status.IsAvailable.ToString());
      }
   }
}
