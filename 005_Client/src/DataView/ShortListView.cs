using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Join;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// View model of ShortList: the team's short list (SelectPlayerShortList, the rows of
    /// ShortListCommon), one row per scout with the short-listed player he scouts, and the days
    /// left of the short list's slots.
    /// </summary>
    public class ShortListView : DataView
    {
        private uint _daysLeft;

        public ObservableCollection<ShortListRow> ShortListRows { get; private set; }

        /// <summary>The short-listed players a scout can be given.</summary>
        public ObservableCollection<SqlPlayer> ShortListPlayers { get; private set; }

        public ObservableCollection<ScoutShortListRow> ScoutRows { get; private set; }

        public ShortListView()
        {
            ShortListRows = new ObservableCollection<ShortListRow>();
            ShortListPlayers = new ObservableCollection<SqlPlayer>();
            ScoutRows = new ObservableCollection<ScoutShortListRow>();
        }

        public uint ScoutsDayLeft
        {
            get { return _daysLeft; }
            private set { _daysLeft = value; RaisePropertyChanged("ScoutsDayLeft"); }
        }

        public void GotPurchase(SqlPurchase purchase)
        {
            ScoutsDayLeft = purchase == null ? 0 : ShopView.Instance.GetDaysLeft(purchase);
        }

        /// <summary>
        /// Reads the scouts' rows first, so each short-listed player shows his scout state.
        /// </summary>
        public void Init()
        {
            ScoutListCommon.Instance.GetScoutedPlayerList(list =>
            {
                SelectPlayerShortList select = new SelectPlayerShortList();
                select.Completed += (sender, e) =>
                {
                    if (DBError.CheckDBResult(e, this))
                        Fill(e.Result);
                };
                select.DoWork(new SqlFilterPlayerJoin { ShortListIdTeam = Identifier.Instance.IdTeam, StatSaison = Identifier.Instance.Season }, this, Identifier.Instance.IdWorld);
            });
        }

        private void Fill(SqlDictionaryPlayerJoin players)
        {
            ShortListRows.Clear();
            ShortListPlayers.Clear();
            ScoutRows.Clear();
            foreach (SqlPlayerJoin player in players.Data.Values)
            {
                SqlPlayerMore more = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlPlayerMore)) as SqlPlayerMore;
                string teamName = more != null && more.TeamName != null ? more.TeamName : "";
                SqlTransfert transfert = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlTransfert)) as SqlTransfert;
                TypeShortTypeScout scout = ScoutView.GetTypeScout(player.Id);
                ShortListRows.Add(new ShortListRow
                {
                    Player = player,
                    CurrentContract = player.SqlObjectJoin.FirstOrDefault(obj => obj.GetType() == typeof(SqlContract)) as SqlContract,
                    TeamName = teamName,
                    TypeLeague = new LocalizedString(player.TypeLeague.ToString()),
                    TypeScout = new LocalizedString(scout.ToString()),
                    Status = new LocalizedString(ScoutView.GetStatus(transfert, teamName).ToString()),
                    ToScout = scout == TypeShortTypeScout.TYPESCOUT_INPROGRESS
                });
                ShortListPlayers.Add(player);
                if (scout == TypeShortTypeScout.TYPESCOUT_INPROGRESS && ScoutRows.Count < ScoutListCommon.NbrScouts)
                    ScoutRows.Add(new ScoutShortListRow { Player = player });
            }
            while (ScoutRows.Count < ScoutListCommon.NbrScouts)
                ScoutRows.Add(new ScoutShortListRow());
        }

        /// <summary>
        /// Gives a row's scout the player chosen in its list: the player he scouted goes back to
        /// the list to scout, and the chosen one is scouted when a scout is free.
        /// </summary>
        public void UpdateGridRow(ScoutShortListRow row, SqlPlayer player, int index)
        {
            if (row == null || player == null || row.Player == player || ScoutListCommon.Instance.IsBeingScouted(player.Id))
                return;
            if (row.Player != null)
                ScoutListCommon.Instance.AddToScoutList(row.Player.Id);
            row.Player = null;
            if (ScoutListCommon.Instance.AddToScout(player.Id))
                row.Player = player;
            else
                FootUsPage.CurrentPage.ShowMessageBox("TOO_MANY_SCOUT_ADDED", true);
        }

        /// <summary>Drops the removed player's row and his scout's.</summary>
        public void RemoveRow(ShortListRow row)
        {
            ShortListRows.Remove(row);
            ShortListPlayers.Remove(row.Player);
            foreach (ScoutShortListRow scout in ScoutRows.Where(s => s.Player == row.Player))
                scout.Player = null;
        }
    }
}
