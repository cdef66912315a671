/*
 * Holds an offer count for binding and raises a change notification for OfferCount on every
 * assignment.
 */
namespace Client.DataView
{
    public class PlayerOfferView : DataView
    {
        private int _offerCount;
        public int OfferCount
        {
            get { return _offerCount; }
            set
            {
                _offerCount = value;
                RaisePropertyChanged("OfferCount");
            }
        }

    }
}
