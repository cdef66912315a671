using Client.Utils;
using Client.Utils.Abstract;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// One row of the short list (SearchPlayersView): the player, his contract and team, his
    /// league, scouting and transfer status, and the state the contract talks left him in.
    /// </summary>
    public class ShortListRow : AbstractNotityPropertyChanged
    {
        private short _state;
        private bool _toScout;

        public SqlPlayer Player { get; set; }
        public SqlContract CurrentContract { get; set; }
        public string TeamName { get; set; }
        public LocalizedString TypeLeague { get; set; }
        public LocalizedString TypeScout { get; set; }
        public LocalizedString Status { get; set; }

        public short State
        {
            get { return _state; }
            set { _state = value; RaisePropertyChanged("State"); }
        }

        public bool ToScout
        {
            get { return _toScout; }
            set { _toScout = value; RaisePropertyChanged("ToScout"); }
        }
    }
}
