/*
 * Fills Turns with the draft turns a team holds once GetNextDraft completes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Object;

namespace Client.Pages.Draft
{
    /// <summary>
    /// The draft turns a team holds: its own less those it traded away, plus those it received
    /// (GetNextDraft).
    /// </summary>
    public class DraftNextTurnView : Client.DataView.DataView
    {
        public ObservableCollection<int> Turns { get; private set; }

        public DraftNextTurnView()
        {
            Turns = new ObservableCollection<int>();
        }

        public void Init(uint idTeam)
        {
            GetNextDraft get = new GetNextDraft();
            get.Completed += (sender, e) =>
            {
                Turns.Clear();
                // Turns is cleared first, so on an error or no result the list stays empty.
                if (e.Error != null || e.Result == null)
                    return;
                // A team's own turns are 1 to 7, and a turn is kept only if no exchange has this
                // team as its source for it: trading turn 3 leaves 1, 2, 4, 5, 6, 7.
                for (int turn = 1; turn <= 7; turn++)
                    if (!e.Result.Data.Values.Any(t => t.IdTeamSource == idTeam && t.Turn == turn))
                        Turns.Add(turn);
                // Turns received from other teams are added after the team's own, unsorted, and
                // exchanges without a turn are skipped.
                foreach (SqlTurnExchange t in e.Result.Data.Values.Where(t => t.IdTeamSource != idTeam && t.Turn != null))
                    Turns.Add(t.Turn.Value);
            };
            get.DoWork(idTeam, this, Identifier.Instance.IdWorld);
        }
    }
}
