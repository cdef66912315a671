using System.Windows.Controls;
using Client.DataView;
using Client.Utils;

namespace Client.Pages.UserMatch
{
    /// <summary>
    /// The training match result page (Page.xaml pageTrainingResult).
    /// </summary>
    public class TrainingResult : FootUsPage
    {

    }
}
