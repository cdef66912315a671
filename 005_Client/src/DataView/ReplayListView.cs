/*
 * Holds one match replay for binding and exposes its game entries, both whole and split by
 * quarter. Assigning CurrentReplay raises change notifications for itself and for every derived
 * list, whose getters rebuild their results from the replay on each read, so nothing is cached.
 * SelectedIndex and SelectedGame are plain auto-properties that raise no notification.
 */
using System.Collections.Generic;
using System.Linq;
using SLReplay;


namespace Client.DataView
{
    public class ReplayListView : DataView
    {
        private MatchReplay _currentReplay;
        #region 当前回放数据属性
        /// <summary>
        /// 当前回放序列
        /// </summary>
        public MatchReplay CurrentReplay
        {
            get
            {
                return _currentReplay;
            }
            set
            {
                _currentReplay = value;
                RaisePropertyChanged("CurrentReplay");
                // The derived lists have no setters of their own, so they are announced here; a
                // list left out of this sequence would keep showing the previous replay.
                RaisePropertyChanged("MatchContent");
                RaisePropertyChanged("Quarter1");
                RaisePropertyChanged("Quarter2");
                RaisePropertyChanged("Quarter3");
                RaisePropertyChanged("Quarter4");
                RaisePropertyChanged("Overtime");
            }
        }

        public List<GameReplay> MatchContent
        {
            get
            {
                if (CurrentReplay == null)
                    return null;
                return CurrentReplay.GamesReplay;
            }
        }
        public List<GameReplay> Quarter1
        {
            get
            {
                return Quarter(1);
            }
        }
        public List<GameReplay> Quarter2
        {
            get
            {
                return Quarter(2);
            }
        }
        public List<GameReplay> Quarter3
        {
            get
            {
                return Quarter(3);
            }
        }
        public List<GameReplay> Quarter4
        {
            get
            {
                return Quarter(4);
            }
        }
        public List<GameReplay> Overtime
        {
            get
            {
                // Overtime is the entries whose quarter number is 5.
                return Quarter(5);
            }
        }

        public ReplayListView() : base()
        {

        }
        #endregion

        #region 选择回放代码


        /// <summary>
        /// 选中索引
        /// </summary>
        public int SelectedIndex { get; set; }
        public GameReplay SelectedGame { get; set; }

        /// <summary>
        /// 选择场次
        /// </summary>
        /// <param name="i">場次</param>
        /// <returns>場次下的比賽回放序列集合</returns>
        public List<GameReplay> Quarter(int i)
        {
            if (CurrentReplay == null)
                return null;
            // Each call builds a new list. A quarter with no matching entries gives an empty list,
            // while a null replay gives null instead.
            return CurrentReplay.GamesReplay.Where(gReplay => gReplay.State.Quarter == i).ToList();
        }

        #endregion
    }
}
