/*
 * Declares a UserControl subclass with a ControlContent dependency property that LocalizeTraversal
 * descends into for any UserControl.
 */
using System.Windows.Controls;
using System.Windows;


namespace LocalizationLib
{
    public class LocalizedControl : UserControl
    {
        public static readonly DependencyProperty ControlContentProperty = DependencyProperty.Register("ControlContent", typeof(object), typeof(UserControl), null);


        public LocalizedControl()
            : base()
        {
        }
    }
}
