/*
 * Builds the list of incoming transfer offers shown for acceptance. SetTransfert turns each
 * offered SqlTransfert into a TransfertLine that carries its team label, its draft option labels
 * and two player slots, which start as a localized "Undefined". UpdatePlayer later fills those
 * slots, and their labels raise change notifications so bound views refresh; the other labels are
 * fixed at construction. RemoveTransfert drops a line from the bound collection, CurrentTransfert
 * holds the selected line, and UpdateDemandSummary sets the summary text for a given transfer.
 */
using System.Collections.ObjectModel;
using Server.Sql.Object;

namespace Client.DataView
{
    /// <summary>
    /// One displayable row per offered transfer. Only LabelPlayer1 and LabelPlayer2 raise change
    /// notifications, so changing any other label after construction won't refresh a bound view.
    /// </summary>
    public class TransfertLine : Utils.Abstract.AbstractNotityPropertyChanged
    {
        public SqlTransfert SqlTransfert { get; set; }
        public string LabelCombo { get; set; }

        private string _labelPlayer1;

        public string LabelPlayer1
        {
            get { return _labelPlayer1; }
            set
            {
                _labelPlayer1 = value;
                RaisePropertyChanged("LabelPlayer1");
            }
        }

        private string _labelPlayer2;

        public string LabelPlayer2
        {
            get { return _labelPlayer2; }
            set
            {
                _labelPlayer2 = value;
                RaisePropertyChanged("LabelPlayer2");
            }
        }

        public string LabelTurnOption { get; set; }
        public string LabelPlayerOption { get; set; }
        public string LabelChoiceTurnPlayer { get; set; }

        private SqlPlayer SqlPLayer1;
        private SqlPlayer SqlPLayer2;

        /// <summary>
        /// The combo label joins team name and city with one space, so name "Lions" and city
        /// "Paris" give "Lions Paris". Each of the three option labels uses its option value's
        /// ToString() as the localization key.
        /// </summary>
        public TransfertLine(SqlTransfert sqlTransfert, SqlTeam sqlTeam)
        {
            SqlTransfert = sqlTransfert;
            LabelCombo = sqlTeam.Name + " " + sqlTeam.City;
            LabelPlayer1 = LocalizationLib.Localization.FormatString("Undefined");
            LabelPlayer2 = LocalizationLib.Localization.FormatString("Undefined");
            LabelTurnOption = LocalizationLib.Localization.FormatString(sqlTransfert.DraftTurnOption.ToString());
            LabelPlayerOption = LocalizationLib.Localization.FormatString(sqlTransfert.DraftPlayerOption.ToString());
            LabelChoiceTurnPlayer = LocalizationLib.Localization.FormatString(sqlTransfert.ChoiceTurnPlayer.ToString());
            SqlPLayer1 = null;
            SqlPLayer2 = null;
        }

        /// <summary>
        /// number picks the slot. Any value other than 1 or 2 matches no case and changes nothing,
        /// although PlayerTypeAndProfile is still read first.
        /// </summary>
        public void UpdatePlayer(int number, SqlPlayer sqlPlayer)
        {
            var player = sqlPlayer.PlayerTypeAndProfile;
            switch (number)
            {
                case 1:
                    LabelPlayer1 = player;
                    SqlPLayer1 = sqlPlayer;
                    break;
                case 2:
                    LabelPlayer2 = player;
                    SqlPLayer2 = sqlPlayer;
                    break;
            }
        }
    }

    public class TransfertAcceptView : DataView
    {
        private ObservableCollection<TransfertLine> _listTransfert;

        public ObservableCollection<TransfertLine> ListTransfert
        {
            get { return _listTransfert; }
            set
            {
                _listTransfert = value;
                RaisePropertyChanged("ListTransfert");
            }
        }

        private TransfertLine _currentTransfert;

        public TransfertLine CurrentTransfert
        {
            get { return _currentTransfert; }
            set
            {
                _currentTransfert = value;
                RaisePropertyChanged("CurrentTransfert");
            }
        }

        private string _labelSummary;

        public string LabelSummary
        {
            get
            {
                return _labelSummary;
            }
            set
            {
                _labelSummary = value;
                RaisePropertyChanged("LabelSummary");
            }
        }

        /// <summary>
        /// A null transfer dictionary clears the list. Otherwise only entries whose IsOffer is true
        /// become lines, and each is paired with the team stored under its IdTeam, cast to ulong
        /// for the lookup.
        /// </summary>
        public void SetTransfert(SqlDictionaryTransfert dicTransfer, SqlDictionaryTeam dicTeam)
        {
            if (dicTransfer == null)
            {
                ListTransfert = null;
                return;
            }
            // The new collection is filled first and assigned once, so ListTransfert raises a
            // single notification for the whole set.
            var list = new ObservableCollection<TransfertLine>();
            foreach (var sqlTransfert in dicTransfer.Data.Values)
            {
                if (sqlTransfert.IsOffer.Value)
                {
                    list.Add(new TransfertLine(sqlTransfert, dicTeam.Data[(ulong)sqlTransfert.IdTeam.Value]));
                }
            }
            ListTransfert = list;

        }

        /// <summary>
        /// Removing from the ObservableCollection notifies bound views itself, so ListTransfert is
        /// not reassigned and raises no notification of its own.
        /// </summary>
        public void RemoveTransfert(TransfertLine transfertLine)
        {
            ListTransfert.Remove(transfertLine);
        }

        /// <summary>
        /// A null transfer shows a localized "no transfer on this player" message instead of a
        /// computed summary.
        /// </summary>
        public void UpdateDemandSummary(SqlTransfert sqlTransfert)
        {
            if (sqlTransfert == null)
            {
                LabelSummary = LocalizationLib.Localization.FormatString("NO_TRANFERT_ON_THIS_PLAYER");
                return;
            }
            LabelSummary = TransfertCommon.GetTransfertSummary(sqlTransfert);
        }
    }
}
