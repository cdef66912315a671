using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Client.DataView;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Join;

namespace Client.Pages.Draft
{
    /// <summary>
    /// The draft recap page (Page.xaml pageDraftRecap): every pick of the season's draft, read
    /// through SelectDraftRoundJoin, one InfoDraftRound row each, by lap and pick.
    /// </summary>
    public class DraftRecap : FootUsPage
    {
        public ObservableCollection<InfoDraftRound> Rounds { get; private set; }

        public DraftRecap()
        {
            Rounds = new ObservableCollection<InfoDraftRound>();
            DataGrid grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true, ItemsSource = Rounds };
            string[,] columns = { { "LAP", "Lap" }, { "ROUND", "Round" }, { "TEAM", "TeamName" }, { "NAME", "Name" }, { "POSITION", "Position" },
                                  { "HEIGHT", "Height" }, { "WEIGHT", "Weight" }, { "UNIVERSITY", "UniversityName" } };
            for (int i = 0; i < columns.GetLength(0); i++)
                grid.Columns.Add(new DataGridTextColumn { Header = columns[i, 0], Binding = new Binding(columns[i, 1]) });
            Content = grid;
        }

        public override void Show()
        {
            LoadingManager.Instance.StartWaiting();
            SelectDraftRoundJoin select = new SelectDraftRoundJoin();
            select.Completed += (sender, e) =>
            {
                LoadingManager.Instance.StopWaiting();
                if (e.Error != null || e.Result == null)
                    return;
                Rounds.Clear();
                foreach (IGrouping<ushort?, SqlDraftRoundJoin> lap in e.Result.Data.Values.OrderBy(pick => pick.Id).GroupBy(pick => pick.Lap).OrderBy(lap => lap.Key))
                {
                    ushort round = 0;
                    foreach (SqlDraftRoundJoin pick in lap)
                    {
                        SqlDraftRoundMore more = pick.GetJoin<SqlDraftRoundMore>();
                        Rounds.Add(new InfoDraftRound
                        {
                            Lap = pick.Lap ?? 0,
                            Round = ++round,
                            TeamName = pick.FullTeamName,
                            Name = pick.FullPlayerName,
                            Position = more != null && more.TypePlayer.HasValue ? more.TypePlayer.Value : Server.Sql.Player_Type.None,
                            Height = more != null && more.Height.HasValue ? more.Height.Value.ToString() : string.Empty,
                            Weight = more != null && more.Weight.HasValue ? more.Weight.Value.ToString() : string.Empty,
                            UniversityName = more != null ? more.TeamUniversityName ?? string.Empty : string.Empty
                        });
                    }
                }
            };
            select.DoWork(new SqlFilterDraftRound { IdWorld = Identifier.Instance.IdWorld }, this);
            base.Show();
        }
    }
}
