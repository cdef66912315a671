using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.Draft
{
    /// <summary>
    /// The draft recap page (Page.xaml pageDraftRecap).
    /// </summary>
    public class DraftRecap : FootUsPage
    {

    }
}
