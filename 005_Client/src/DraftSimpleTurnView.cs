/*
 * Holds one draft turn for editing. Assigning Info copies its order into Turn and, when it has a
 * real player type, selects the matching DisplayField. Choosing another entry in PlayerType writes
 * that choice back into the same Info object. PlayerTypes holds the choices offered and is built
 * once in the constructor.
 */
using System.Collections.ObjectModel;
using Client.DataView;
using Client.Pages.Draft;
using Server.Sql.Object;
using Server.Sql;

namespace Client {
    public class DraftSimpleTurnView : Client.DataView.DataView {

        SqlInfoDraftTeamPlayerType _info;
        int _turn;
        Client.Pages.Draft.DisplayField _playerType;


        public ObservableCollection<DisplayField> PlayerTypes { get; set; }



        public SqlInfoDraftTeamPlayerType Info {
            get { return _info; }
            set {
                _info = value;
                this.Turn = _info.Order.Value;
                // When the type is missing or None, PlayerType keeps whatever it held before, so
                // an earlier selection is not cleared.
                if (_info.TypePlayer.HasValue &&
                    _info.TypePlayer != Player_Type.None)
                    this.PlayerType = new DisplayField(_info.TypePlayer.Value);
            }
        }
        public int Turn {
            get { return _turn; }
            set { _turn = value; RaisePropertyChanged("Turn"); }
        }
        public DisplayField PlayerType {
            get { return _playerType; }
            set { _playerType = value;
            // Info must be set before this property, because the setter casts the chosen field's
            // value back into _info.TypePlayer.
            _info.TypePlayer = (Server.Sql.Player_Type)_playerType.Value;RaisePropertyChanged("PlayerType");
            }
        }

        public DraftSimpleTurnView():base() {

            PlayerTypes = new ObservableCollection<DisplayField>();
            // Lists every type strictly after None up to P, leaving out NT. This relies on
            // the enum values between those bounds being contiguous.
            for( Server.Sql.Player_Type i = Server.Sql.Player_Type.None + 1; i <= Server.Sql.Player_Type.P ; ++i )
                if(i!=Player_Type.NT)           
                    PlayerTypes.Add(new DisplayField(i));
        }
    }
}
