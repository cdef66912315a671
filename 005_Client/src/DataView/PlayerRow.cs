/*
 * Presents one player, with contract, team name and league type, as a row that notifies listeners
 * when its flags change. Short-list changes set the local flag first, then pass the id to
 * callbacks given at construction; scouting goes through the shared ScoutListCommon singleton, so
 * all rows read the same scout state.
 */
using System;
using Client.Utils.Abstract;
using Server.Sql;
using Server.Sql.Object;

namespace Client.DataView {
    public class PlayerRow: AbstractNotityPropertyChanged {
        #region CallBacks
        public delegate void CallbackWithPlayerID(ulong IdPlayer);

        public CallbackWithPlayerID AddToShortListCallback;
        public CallbackWithPlayerID RemoveFromShortListCallback;
        #endregion        

        #region Proprietes
        private bool _IsInShortList;
        private bool _isScouted;
        #endregion

        #region Accesseurs
        public SqlPlayer Player { get; set; }
        public SqlContract CurrentContract { get; set; }
        public String TeamName { get; set; }
        public TypeLeague TypeLeague { get; set; }
        public bool IsInShortList { get { return _IsInShortList; } set { _IsInShortList = value; RaisePropertyChanged("IsInShortList"); } }
        /// <summary>
        /// Recomputed from the shared scout list on each read and needs Player set; no change
        /// notification is raised for it.
        /// </summary>
        public bool CanBeScouted { get { return !ScoutListCommon.Instance.IsScouted(Player.Id); } }
        public bool IsBeingScouted { get { return _isScouted; } set { _isScouted = value; RaisePropertyChanged("IsBeingScouted"); } }
        #endregion

        #region Constructeurs
        /// <summary>
        /// The short-list methods call both callbacks without a null check, so both must be
        /// non-null.
        /// </summary>
        public PlayerRow(CallbackWithPlayerID CallBackAdd, CallbackWithPlayerID CallBackRemove) {
            AddToShortListCallback = CallBackAdd;
            RemoveFromShortListCallback = CallBackRemove;
        }
        #endregion

        #region Methodes
        public void AddToShortList(ulong IdPlayer) {
            IsInShortList = true;

            AddToShortListCallback(IdPlayer);
        }
        public void RemoveFromShortList(ulong IdPlayer) {
            IsInShortList = false;

            RemoveFromShortListCallback(IdPlayer);
        }

        public void AddToScoutList(ulong IdPlayer) {
            // The flag is set only if the shared list reports the add succeeded; removal clears it
            // regardless.
            if (ScoutListCommon.Instance.AddToScout(IdPlayer)) {
                IsBeingScouted = true;
            }
        }

        public void RemoveFromScoutList(ulong IdPlayer) {
            ScoutListCommon.Instance.RemoveFromScout(IdPlayer);
            IsBeingScouted = false;
        }
        #endregion
    }
}
