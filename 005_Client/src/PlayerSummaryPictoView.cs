/*
 * Supplies the icon path and duration text that PlayerSummaryPicto binds to. Setting NotAvailable
 * picks an image for each known reason. Duration is write-only and reaches bindings only through
 * DurationText.
 */
using Client.DataView;

namespace Client {
    public class PlayerSummaryPictoView : Client.DataView.DataView
     {
        #region Local Member

        float _duration = 0;
        string _imagePath;
        PlayerSummaryPicto.NotAvailable _notAvailable;

        #endregion

        #region Member

        public float Duration {
            set { _duration = value; RaisePropertyChanged("DurationText"); }
        }
        /// <summary>
        /// A zero duration gives an empty string so no number is shown. Otherwise the float is
        /// formatted with the current culture, so 2.5 may read as "2.5" or "2,5".
        /// </summary>
        public string DurationText {
            get {
                if (_duration != 0)
                    return _duration.ToString();
                return string.Empty;
            }
        }

        public string ImagePath {
            get { return _imagePath; }
            set { _imagePath = value; RaisePropertyChanged("ImagePath"); }
        }

        public PlayerSummaryPicto.NotAvailable NotAvailable {
            get { return _notAvailable; }
            // Only ImagePath raises a change here; Undefined or an unlisted value leaves the
            // previous image in place.
            set {
                _notAvailable = value;
                switch (_notAvailable) {
                    case PlayerSummaryPicto.NotAvailable.Injury:
                    this.ImagePath = "../../Images/PictoPlayer/injury.jpg";
                        break;
                    case PlayerSummaryPicto.NotAvailable.TimeOff:
                    this.ImagePath = "../../Images/PictoPlayer/timeoff.jpg";
                        break;
                    case PlayerSummaryPicto.NotAvailable.Suspension:
                    this.ImagePath = "../../Images/PictoPlayer/suspension.jpg";
                        break;
                    case PlayerSummaryPicto.NotAvailable.LowAffinity:
                    this.ImagePath = "../../Images/PictoPlayer/lowAffinity.jpg";
                        break;
                    case PlayerSummaryPicto.NotAvailable.NoSignature:
                    this.ImagePath = "../../Images/PictoPlayer/noSignature.jpg";
                        break;
                }
            }
        }
        #endregion
    }
}
