using Client.Utils.Abstract;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>A row of the scouts' short list: the player a scout is given.</summary>
    public class ScoutShortListRow : AbstractNotityPropertyChanged
    {
        private SqlPlayer _player;

        public SqlPlayer Player
        {
            get { return _player; }
            set { _player = value; RaisePropertyChanged("Player"); }
        }
    }
}
