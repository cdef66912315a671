using System.Collections.Generic;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// The players on the team's short list, read through SelectShortList for the team chosen;
    /// the views add and remove ids as they change it. ShortList is empty, never null, until
    /// the list has come back; the ids read are then added to it.
    /// </summary>
    public class ShortListCommon
    {
        private static ShortListCommon _instance;
        // The team whose list ShortList holds, 0 for none.
        private uint _idTeam;

        public static ShortListCommon Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new ShortListCommon();
                if (_instance._idTeam != Identifier.Instance.IdTeam)
                    _instance.Invalidate();
                return _instance;
            }
        }

        public List<ulong> ShortList { get; private set; }

        private ShortListCommon()
        {
            ShortList = new List<ulong>();
        }

        public bool IsInShortList(ulong idPlayer)
        {
            return ShortList.Contains(idPlayer);
        }

        /// <summary>
        /// Drops the list (another team or world); it is read again at once.
        /// </summary>
        public void Invalidate()
        {
            ShortList = new List<ulong>();
            _idTeam = 0;
            Load();
        }

        private void Load()
        {
            if (Identifier.Instance.IdTeam == 0)
                return;
            _idTeam = Identifier.Instance.IdTeam;
            List<ulong> shortList = ShortList;
            SelectShortList selectShortList = new SelectShortList();
            selectShortList.Completed += (sender, e) =>
            {
                if (!DBError.CheckDBResult(e, this) || !DBError.CheckDBResult(e.Result))
                    return;
                foreach (SqlTeamShortList row in e.Result.Data.Values)
                    if (row.IdPlayer.HasValue && !shortList.Contains(row.IdPlayer.Value))
                        shortList.Add(row.IdPlayer.Value);
            };
            selectShortList.DoWork(new SqlFilterTeamShortList { IdTeam = Identifier.Instance.IdTeam }, this, Identifier.Instance.IdWorld);
        }
    }
}
