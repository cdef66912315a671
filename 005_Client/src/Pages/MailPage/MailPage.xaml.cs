/*
 * Page wrapping the mail view: its content is registered for localization, and showing the page
 * first shows the mail view.
 */
namespace Client.Pages.MailPage
{
	/// <summary>
	/// Implements the mail page
	/// </summary>
	public partial class MailPage
	{
		public MailPage()
		{
            InitializeComponent();
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
		}
        public override void Show()
        {
            MailControl.MailView.Show();
            base.Show();
        }
	}
}
