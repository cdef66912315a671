/*
 * Shows a button for one injury action and lets callers pick the action and listen for clicks.
 * Setting CurrentAction runs a change callback that writes a localized name and an enabled flag
 * into the InjuryActionView kept in the control's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    /// <summary>
    /// Interaction logic for InjuryAction.xaml
    /// </summary>
    public partial class InjuryAction : UserControl
    {
        /// <summary>
        /// Reordering these members changes which actions leave the view enabled, because the
        /// change callback compares them by position.
        /// </summary>
        public enum Action { NEED_REST, FORCE_PLAY, TIME_OFF, SUSPENDED }

        /// <summary>
        /// WPF does not run the change callback for the default TIME_OFF, so the view is only
        /// updated once a different value is assigned.
        /// </summary>
        public static readonly DependencyProperty CurrentActionProperty = DependencyProperty.Register("CurrentAction", typeof(Action), typeof(InjuryAction), new PropertyMetadata(Action.TIME_OFF, OnCurrentActionChanged));

        /// <summary>
        /// Handlers are attached directly to the inner button, so the sender they receive is that
        /// button.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add
            {
                _button.Click += value;
            }
            remove
            {
                _button.Click -= value;
            }
        }

        public InjuryActionView InjuryActionView
        {
            get
            {
                return Resources["InjuryActionViewDS"] as InjuryActionView;
            }
        }

        public InjuryAction()
        {
            InitializeComponent();
        }

        public Action CurrentAction
        {
            set
            {
                SetValue(CurrentActionProperty, value);
            }
            get
            {
                return (Action)GetValue(CurrentActionProperty);
            }
        }

        private static void OnCurrentActionChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            InjuryAction injuryAction = o as InjuryAction;
            if (injuryAction != null)
            {
                Action action = (Action)e.NewValue;
                injuryAction.InjuryActionView.ActionName = new Utils.LocalizedString(action.ToString(), false);
                // FORCE_PLAY (1) is below TIME_OFF (2), so it is enabled, while SUSPENDED (3) is
                // disabled.
                injuryAction.InjuryActionView.IsEnabled = action < Action.TIME_OFF;
            }
        }
    }
}
