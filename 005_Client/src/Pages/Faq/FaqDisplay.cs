using System.Windows;
using System.Windows.Controls;
using Client.Utils;

namespace Client.Pages.Faq
{
    /// <summary>
    /// One question and answer of the FAQ page: the question's button shows or hides the answer.
    /// </summary>
    public class FaqDisplay : UserControl
    {
        private LocalizedString _askedQuestion;
        private LocalizedString _answer;

        public Button button { get; private set; }
        public TextBlock AnswerText { get; private set; }

        public FaqDisplay()
        {
            button = new Button();
            AnswerText = new TextBlock { Text = "", Visibility = Visibility.Collapsed, TextWrapping = TextWrapping.Wrap };
            button.Click += (sender, e) => AnswerText.Visibility = AnswerText.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            StackPanel panel = new StackPanel();
            panel.Children.Add(button);
            panel.Children.Add(AnswerText);
            Content = panel;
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
    }
}
