using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client.Pages.Faq
{
    /// <summary>
    /// One question and answer of the FAQ page: the question's button shows or hides the answer.
    /// The texts come already localized from FaqView, so nothing here is handed to the
    /// localization.
    /// </summary>
    public partial class FaqDisplay : UserControl
    {
        private LocalizedString _askedQuestion;
        private LocalizedString _answer;

        public FaqDisplay()
        {
            InitializeComponent();
        }

        public LocalizedString AskedQuestion
        {
            get { return _askedQuestion; }
            set { _askedQuestion = value; button.Content = value == null ? "" : value.LocalizedValue; }
        }

        public LocalizedString Answer
        {
            get { return _answer; }
            set { _answer = value; AnswerText.Text = value == null ? "" : value.LocalizedValue; }
        }

        private void OnQuestionClick(object sender, RoutedEventArgs e)
        {
            AnswerText.Visibility = AnswerText.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
