using System.Collections.Generic;
using Client.Utils;
using DataBaseLite;
using Server.Sql.Filter;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// The players on the team's short list, read once through SelectShortList; the views add
    /// and remove ids as they change it. ShortList stays null until the list has come back.
    /// </summary>
    public class ShortListCommon
    {
        private static ShortListCommon _instance;
        public static ShortListCommon Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ShortListCommon();
                    _instance.Load();
                }
                return _instance;
            }
        }

        public List<ulong> ShortList { get; private set; }

        public bool IsInShortList(ulong idPlayer)
        {
            return ShortList != null && ShortList.Contains(idPlayer);
        }

        /// <summary>
        /// Drops the list (another team or world); it is read again at once.
        /// </summary>
        public void Invalidate()
        {
            ShortList = null;
            Load();
        }

        private void Load()
        {
            if (Identifier.Instance.IdTeam == 0)
                return;
            SelectShortList selectShortList = new SelectShortList();
            selectShortList.Completed += (sender, e) =>
            {
                if (!DBError.CheckDBResult(e, this) || !DBError.CheckDBResult(e.Result))
                    return;
                List<ulong> shortList = new List<ulong>();
                foreach (SqlTeamShortList row in e.Result.Data.Values)
                    if (row.IdPlayer.HasValue)
                        shortList.Add(row.IdPlayer.Value);
                ShortList = shortList;
            };
            selectShortList.DoWork(new SqlFilterTeamShortList { IdTeam = Identifier.Instance.IdTeam }, this, Identifier.Instance.IdWorld);
        }
    }
}
