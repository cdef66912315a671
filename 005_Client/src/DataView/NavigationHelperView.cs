/*
 * Holds the current page's category and name as two bindable strings. Each setter stores the value
 * and raises its own change, even when the value is the same.
 */
using System.Windows.Controls;
using Client.Utils;
using Client.Utils.Abstract;

namespace Client.DataView
{
    /// <summary>
    /// View model of NavigationHelper.
    /// </summary>
    public class NavigationHelperView : DataView
    {
        private string _pageCategory;
        public string PageCategory
        {
            get { return _pageCategory; }
            set { _pageCategory = value; RaisePropertyChanged("PageCategory"); }
        }

        private string _pageName;
        public string PageName
        {
            get { return _pageName; }
            set { _pageName = value; RaisePropertyChanged("PageName"); }
        }
    }
}
