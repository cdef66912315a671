/*
 * Code-behind for a page that refreshes its AITaskView resource each time the page is shown and,
 * when the user validates, moves on only if the view accepts the input and asks to go to the news.
 */
using System.Windows;
using System.Windows.Controls;
using Client.DataView;
using Client.Utils;


namespace Client
{
   public partial class AITask : FootUsPage
   {
      public AITask()
      {
         InitializeComponent();

         this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
      }

      /// <summary>
      /// The view is refreshed only after the base page has been shown.
      /// </summary>
      public override void Show()
      {
         base.Show();

         Client.DataView.AITaskView view = Resources["AITaskViewDS"] as Client.DataView.AITaskView;
         view.Update();
      }

      private void OnValidate(object sender, RoutedEventArgs e)
      {
         Client.DataView.AITaskView view = Resources["AITaskViewDS"] as Client.DataView.AITaskView;

         // Both checks must pass; a valid form with GoToNews false leaves the page where it is.
         if (view.Validate() == true && view.GoToNews == true)
         {
            DoTransition(FootUsPage.TransitionType.Transition1);
         }
      }
   }
}
