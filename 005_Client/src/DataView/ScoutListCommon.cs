using System;
using System.Collections.ObjectModel;
using System.Linq;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Tool;

namespace Client.DataView
{
    /// <summary>
    /// The players the team scouts or has scouted, shared by the scouting views: read once
    /// through SelectTeamScout, kept here and changed through AddToScout, UpdateScout (a player's
    /// own row changes state) and RemoveFromScout; a call the data service refuses reads the list
    /// again. A team has four scouts, so at most four players are being scouted at a time.
    /// </summary>
    public class ScoutListCommon
    {
        public class ScoutedPlayer
        {
            /// <summary>The TableTeamScout row, 0 until its insert has come back.</summary>
            public ulong Id { get; set; }
            public ulong IdPlayer { get; set; }
            public SqlTeamScout.ScoutState State { get; set; }
        }

        public delegate void CallbackComplete(ObservableCollection<ScoutedPlayer> scoutedPlayerList);
        public delegate void NbrBeingScoutedPlayersChange(uint nbr);

        public const uint NbrScouts = 4;
        private static readonly ScoutListCommon _instance = new ScoutListCommon();
        private readonly ObservableCollection<ScoutedPlayer> _list = new ObservableCollection<ScoutedPlayer>();
        private bool _loaded;
        // The team whose rows _list holds: another team's list is read again.
        private uint _idTeam;

        public static ScoutListCommon Instance
        {
            get { return _instance; }
        }

        public event NbrBeingScoutedPlayersChange OnNbrBeingScoutedPlayersChange;

        public uint NbrBeingScoutedPlayers
        {
            get { return (uint)_list.Count(p => p.State == SqlTeamScout.ScoutState.ScoutedNextWeek); }
        }

        public bool IsScouted(ulong idPlayer)
        {
            return Has(idPlayer, SqlTeamScout.ScoutState.Scouted);
        }

        public bool IsBeingScouted(ulong idPlayer)
        {
            return Has(idPlayer, SqlTeamScout.ScoutState.ScoutedNextWeek);
        }

        public bool IsInToScoutList(ulong idPlayer)
        {
            return Has(idPlayer, SqlTeamScout.ScoutState.InScoutList);
        }

        /// <summary>Sends a free scout to the player; false when all four are busy.</summary>
        public bool AddToScout(ulong idPlayer)
        {
            if (NbrBeingScoutedPlayers >= NbrScouts)
                return false;
            Add(idPlayer, SqlTeamScout.ScoutState.ScoutedNextWeek);
            return true;
        }

        public void AddToScoutList(ulong idPlayer)
        {
            Add(idPlayer, SqlTeamScout.ScoutState.InScoutList);
        }

        public void RemoveFromScout(ulong idPlayer)
        {
            foreach (ScoutedPlayer player in _list.Where(p => p.IdPlayer == idPlayer && p.State != SqlTeamScout.ScoutState.Scouted).ToList())
            {
                _list.Remove(player);
                // Only the removed row goes: what a scout has already reported stays known.
                RemoveFromScout remove = new RemoveFromScout();
                remove.Completed += (sender, e) => CheckDone(e.Error, e.Result);
                remove.DoWork(new SqlFilterTeamScout { IdTeam = Identifier.Instance.IdTeam, IdPlayer = idPlayer, Scouted = (ushort)player.State }, this, Identifier.Instance.IdWorld);
            }
            RaiseNbrChange();
        }

        public void ForceInvalidate()
        {
            _loaded = false;
        }

        public void GetScoutedPlayerList(CallbackComplete callback, bool force = false, uint? world = null)
        {
            if (_loaded && !force && _idTeam == Identifier.Instance.IdTeam)
            {
                callback(_list);
                return;
            }
            uint idTeam = Identifier.Instance.IdTeam;
            SelectTeamScout select = new SelectTeamScout();
            select.Completed += (sender, e) =>
            {
                if (e.Error == null && e.Result != null)
                {
                    _list.Clear();
                    foreach (SqlTeamScout scout in e.Result.Data.Values)
                        _list.Add(new ScoutedPlayer { Id = scout.Id, IdPlayer = scout.IdPlayer ?? 0, State = (SqlTeamScout.ScoutState)(scout.Scouted ?? 0) });
                    _loaded = true;
                    _idTeam = idTeam;
                    RaiseNbrChange();
                }
                callback(_list);
            };
            select.DoWork(new SqlFilterTeamScout { IdTeam = idTeam }, this, world ?? Identifier.Instance.IdWorld);
        }

        private bool Has(ulong idPlayer, SqlTeamScout.ScoutState state)
        {
            return _list.Any(p => p.IdPlayer == idPlayer && p.State == state);
        }

        /// <summary>
        /// A player still on the list (to scout or being scouted) keeps his row, which changes
        /// state; otherwise a row is inserted.
        /// </summary>
        private void Add(ulong idPlayer, SqlTeamScout.ScoutState state)
        {
            ScoutedPlayer player = _list.FirstOrDefault(p => p.IdPlayer == idPlayer && p.State != SqlTeamScout.ScoutState.Scouted);
            SqlTeamScout scout = new SqlTeamScout
            {
                IdTeam = Identifier.Instance.IdTeam,
                IdPlayer = idPlayer,
                Scouted = (ushort)state,
                Season = Identifier.Instance.Season,
                Day = (ushort)Identifier.Instance.Day
            };
            if (player != null && player.Id != 0)
            {
                player.State = state;
                scout.Id = player.Id;
                UpdateScout update = new UpdateScout();
                update.Completed += (sender, e) => CheckDone(e.Error, e.Result);
                update.DoWork(scout, this, Identifier.Instance.IdWorld);
            }
            else if (player != null)
            {
                // Its insert has not come back yet: the row is written once, and the state
                // changed meanwhile follows it when its id comes back.
                player.State = state;
            }
            else
            {
                _list.Add(player = new ScoutedPlayer { IdPlayer = idPlayer, State = state });
                AddToScout add = new AddToScout();
                add.Completed += (sender, e) =>
                {
                    if (!CheckDone(e.Error, e.Result))
                        return;
                    player.Id = e.Result.Id;
                    if (player.State != state && _list.Contains(player))
                        Add(idPlayer, player.State);
                };
                add.DoWork(scout, this, Identifier.Instance.IdWorld);
            }
            RaiseNbrChange();
        }

        /// <summary>
        /// A refused change is reported and the list read again, so the free-scout count follows
        /// the rows.
        /// </summary>
        private bool CheckDone(Exception error, StatusInfo result)
        {
            if (error == null && result != null && result.Status)
                return true;
            FootUsPage.CurrentPage.ShowMessageBox(error == null && result != null ? result.Message : "ERROR_COM", true);
            GetScoutedPlayerList(list => { }, true);
            return false;
        }

        private void RaiseNbrChange()
        {
            if (OnNbrBeingScoutedPlayersChange != null)
                OnNbrBeingScoutedPlayersChange(NbrBeingScoutedPlayers);
        }
    }
}
