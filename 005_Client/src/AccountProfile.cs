using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client
{
    /// <summary>
    /// The account profile page (Page.xaml accountProfile).
    /// </summary>
    public class AccountProfile : FootUsPage
    {

    }
}
