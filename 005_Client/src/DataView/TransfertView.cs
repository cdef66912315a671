/*
 * Exposes a SqlTransfert for binding, together with a summary label and lists of choices for
 * transfer options, draft turns and player types. Setting Transfert raises change notifications
 * for Transfert and IsEditable and recomputes LabelSummary through
 * TransfertCommon.GetTransfertSummary. IsEditable holds only for a transfer whose Id is still 0.
 * Options builds a new two-entry collection on each read, while the four draft lists are built on
 * first read and the same instance is returned afterwards.
 */
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using System.Collections.ObjectModel;

namespace Client.DataView
{
    /// <summary>
    /// DataView with standards fields of a transfert
    /// </summary>
    public class TransfertView : DataView
    {
        #region Properties

        private SqlTransfert _transfert;
        private string _labelSummary;

        private ObservableCollection<PropertieDescriptorLocalized> _DraftTurnsMain, _DraftTurnsOptional;
        private ObservableCollection<PropertieDescriptorLocalized> _DraftPlayersMain, _DraftPlayersOptional;

        /// <summary>
        /// Standard transfer
        /// </summary>
        public SqlTransfert Transfert { get { return _transfert; } set { _transfert = value; RaisePropertyChanged("Transfert"); RaisePropertyChanged("IsEditable"); UpdateSummary(); } }

        /// <summary>
        /// Normally written by UpdateSummary. The setter raises its own change notification, so a
        /// bound label refreshes.
        /// </summary>
        public string LabelSummary { get { return _labelSummary; } set { _labelSummary = value; RaisePropertyChanged("LabelSummary"); } }

        /// <summary>
        /// Can edit the transfert (if not sent already, and not withdrawn)
        /// </summary>
        public bool IsEditable { get { return Transfert != null && Transfert.Id == 0; } }
        #endregion

        #region Methods

        /// <summary>
        /// Changes made inside the current Transfert object do not go through its setter, so the
        /// label follows them only when this is called.
        /// </summary>
        public void UpdateSummary()
        {
            LabelSummary = TransfertCommon.GetTransfertSummary(_transfert);
        }

        #endregion

        #region Functions (main panel)
        /// <summary>
        /// Each entry pairs the enum name, used as the label key, with its value. A new collection
        /// is returned on every read, so changes made to a previous result are not kept.
        /// </summary>
        public ObservableCollection<PropertieDescriptorLocalized> Options
        {
            get
            {
                return new ObservableCollection<PropertieDescriptorLocalized> {
                    new PropertieDescriptorLocalized(TransfertOption.NONE.ToString(), TransfertOption.NONE),
                    new PropertieDescriptorLocalized( TransfertOption.AJOIN.ToString(), TransfertOption.AJOIN)
                };
            }
        }

        public ObservableCollection<PropertieDescriptorLocalized> DraftTurnsMain
        {
            get
            {
                // Built once on first read; later reads return the same collection, so items added
                // to it by a caller stay.
                if (_DraftTurnsMain == null)
                {
                    _DraftTurnsMain = new ObservableCollection<PropertieDescriptorLocalized>();
                    // Covers every TypeLap from LAP_NONE through LAP_SEVEN in declaration order. It
                    // assumes these values are contiguous.
                    for (TypeLap LAP = TypeLap.LAP_NONE; LAP <= TypeLap.LAP_SEVEN; LAP++)
                        _DraftTurnsMain.Add(new PropertieDescriptorLocalized(LAP.ToString(), LAP));
                }
                return _DraftTurnsMain;
            }
        }
        public ObservableCollection<PropertieDescriptorLocalized> DraftTurnsOptional
        {
            get
            {
                if (_DraftTurnsOptional == null)
                {
                    // A separate collection from DraftTurnsMain with the same entries, so each
                    // list has its own item instances.
                    _DraftTurnsOptional = new ObservableCollection<PropertieDescriptorLocalized>();
                    for (TypeLap LAP = TypeLap.LAP_NONE; LAP <= TypeLap.LAP_SEVEN; LAP++)
                        _DraftTurnsOptional.Add(new PropertieDescriptorLocalized(LAP.ToString(), LAP));
                }
                return _DraftTurnsOptional;
            }
        }
        public ObservableCollection<PropertieDescriptorLocalized> DraftPlayersMain
        {
            get
            {
                // Built once on first read and then reused, in the same way as the draft turn
                // lists.
                if (_DraftPlayersMain == null)
                {
                    _DraftPlayersMain = new ObservableCollection<PropertieDescriptorLocalized>();
                    // Covers every Player_Type from QB through CB in declaration order. A value
                    // declared outside this range is left out.
                    for (Player_Type PlayerType = Player_Type.QB; PlayerType <= Player_Type.CB; PlayerType++)
                        _DraftPlayersMain.Add(new PropertieDescriptorLocalized(PlayerType.ToString(), PlayerType));
                }
                return _DraftPlayersMain;
            }
        }
        public ObservableCollection<PropertieDescriptorLocalized> DraftPlayersOptional
        {
            get
            {
                if (_DraftPlayersOptional == null)
                {
                    // A separate collection with the same player types as DraftPlayersMain, kept
                    // apart from it.
                    _DraftPlayersOptional = new ObservableCollection<PropertieDescriptorLocalized>();
                    for (Player_Type PlayerType = Player_Type.QB; PlayerType <= Player_Type.CB; PlayerType++)
                        _DraftPlayersOptional.Add(new PropertieDescriptorLocalized(PlayerType.ToString(), PlayerType));
                }
                return _DraftPlayersOptional;
            }
        }
        #endregion
    }
}
