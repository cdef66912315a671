using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Join;

namespace Client.Pages.Draft
{
    /// <summary>
    /// The picks of this season's draft of the user's league, read through SelectDraftRoundJoin,
    /// one InfoDraftRound row each: its round (Lap, shown as "Round") and its place in that round
    /// (Round, shown as "Pick").
    /// </summary>
    public class DraftRecapView : Client.DataView.DataView
    {
        public ObservableCollection<InfoDraftRound> Rounds { get; private set; }

        public DraftRecapView()
        {
            Rounds = new ObservableCollection<InfoDraftRound>();
        }

        public void Load()
        {
            LoadingManager.Instance.StartWaiting();
            SelectDraftRoundJoin select = new SelectDraftRoundJoin();
            select.Completed += OnRoundsReceived;
            select.DoWork(new SqlFilterDraftRound { IdWorld = Identifier.Instance.IdWorld, Season = Identifier.Instance.Season, TypeLeague = Identifier.Instance.TypeLeague }, this);
        }

        private void OnRoundsReceived(object sender, SelectDraftRoundJoinCompletedEventArgs e)
        {
            LoadingManager.Instance.StopWaiting();
            if (e.Error != null || e.Result == null)
                return;
            Rounds.Clear();
            // Lap is the pick's number in the whole draft: each team of the league picks once a
            // round, so a round holds as many picks as the draft has teams.
            List<SqlDraftRoundJoin> picks = e.Result.Data.Values.Where(pick => pick.Lap.HasValue).OrderBy(pick => pick.Lap).ToList();
            int teams = picks.Select(pick => pick.IdTeam).Distinct().Count();
            foreach (SqlDraftRoundJoin pick in picks)
            {
                pick.NbTeamsInLeague = teams;
                SqlDraftRoundMore more = pick.GetJoin<SqlDraftRoundMore>();
                Rounds.Add(new InfoDraftRound
                {
                    Lap = (ushort)pick.Round,
                    Round = (ushort)((pick.Lap.Value - 1) % teams + 1),
                    TeamName = pick.FullTeamName,
                    Name = pick.FullPlayerName,
                    Position = more != null && more.TypePlayer.HasValue ? more.TypePlayer.Value : Server.Sql.Player_Type.None,
                    Height = more != null && more.Height.HasValue ? more.Height.Value.ToString() : string.Empty,
                    Weight = more != null && more.Weight.HasValue ? more.Weight.Value.ToString() : string.Empty,
                    UniversityName = more != null ? more.TeamUniversityName ?? string.Empty : string.Empty
                });
            }
        }
    }
}
