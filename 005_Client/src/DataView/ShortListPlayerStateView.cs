/*
 * Holds a localized text for binding, which shows the SHORT_LIST_INFO_NOINFO key until another
 * LocalizedString is assigned; each assignment raises a change notification for Text.
 */
namespace Client.DataView
{
    public class ShortListPlayerStateView : DataView
    {
        private Utils.LocalizedString _text= new Utils.LocalizedString("SHORT_LIST_INFO_NOINFO");
        public ShortListPlayerStateView()
        { }


        public Utils.LocalizedString Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }
    }
}
