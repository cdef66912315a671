/*
 * A user control for the account menu. Each button click raises the single Click event with a key
 * string naming the page to open. The host subscribes to Click and routes on that key. Mouse enter
 * and leave switch the control between the MouseIn and MouseOut visual states.
 */
using LocalizationLib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Client
{
    public partial class MyAccount : UserControl
    {
        // Delegates.
        public delegate void ClickMenuButton(object sender, string str);

        // Events.
        public event ClickMenuButton Click = null;

        // Constructors.
        public MyAccount()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that Content already holds the XAML-built tree
            // when it is handed to LocalizationLib's ControlContentProperty.
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }

        // Methods.
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            // Passing true animates the transition to the hover state defined in the control's
            // XAML.
            VisualStateManager.GoToState(this, "MouseIn", true);
        }

        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
        }

        private void Connection_Click(object sender, RoutedEventArgs e)
        {
            // Click is invoked directly, so it needs a subscriber before any button is used.
            Click(sender, "accountCreation");
        }

        private void Profile_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, "accountProfile");
        }

        private void SwitchCreate_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, "charactersProfile");
        }

        private void Purchase_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, "pagePurchases");
        }

        private void Shop_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, "pageShop");
        }

        private void Faq_Click(object sender, RoutedEventArgs e)
        {
            Click(sender, "pageFaq");
        }

        private void Forum_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ButtonMain_Click(object sender, RoutedEventArgs e)
        {
            // The main button sends the same "accountCreation" key as Connection_Click, so both
            // lead the host to the same page.
            Click(sender, "accountCreation");
        }
    }
}
