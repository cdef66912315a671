using System.Windows.Controls;
using System.Windows.Markup;
using DataBaseLite;

namespace Client
{
    /// <summary>
    /// The captcha of the account forms (AccountCreation): RequestCaptcha asks DataBaseLite for
    /// a new challenge and draws its XAML; the user types the letters in AnswerField.
    /// </summary>
    public class Captcha : UserControl
    {
        private readonly ContentControl _picture = new ContentControl { Height = 60 };

        public TextBox AnswerField { get; private set; }

        public Captcha()
        {
            AnswerField = new TextBox();
            StackPanel panel = new StackPanel();
            panel.Children.Add(_picture);
            panel.Children.Add(AnswerField);
            Content = panel;
        }

        public void RequestCaptcha()
        {
            AnswerField.Text = string.Empty;
            GetCaptcha getCaptcha = new GetCaptcha();
            getCaptcha.Completed += (sender, e) =>
            {
                if (e.Error == null && e.Result != null)
                    _picture.Content = XamlReader.Parse(e.Result.XAML);
            };
            getCaptcha.DoWork(null);
        }
    }
}
