/*
 * Two-button control that shows an Add or a Remove state depending on IsInShortList, or a Disabled
 * state while IsActive is false. Both dependency properties feed the same state choice through
 * their change callbacks. A click on either button becomes ClickAdd or ClickRemove, depending on
 * the visual state current at the moment of the click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class ShortListRemovePlayer : UserControl
    {
        /// <summary>
        /// Registered under the name IsInShortList, which the CLR wrapper below also uses.
        /// </summary>
        public static readonly DependencyProperty PlayerIsInShortListProperty = DependencyProperty.Register("IsInShortList", typeof(bool), typeof(ShortListRemovePlayer), new PropertyMetadata(false, new PropertyChangedCallback(OnPlayerIsInShortListChanged)));
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register("IsActive", typeof(bool), typeof(ShortListRemovePlayer), new PropertyMetadata(false, new PropertyChangedCallback(IsActivePropertyChanged)));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool IsInShortList
        {
            get { return (bool)GetValue(PlayerIsInShortListProperty); }
            set { SetValue(PlayerIsInShortListProperty, value); }
        }

        /// <summary>
        /// While the control is inactive, the new value is only stored. The Add or Remove state is
        /// applied when IsActive later turns true, reading IsInShortList at that point.
        /// </summary>
        private static void OnPlayerIsInShortListChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ShortListRemovePlayer ctrl = (ShortListRemovePlayer)o;
            if(ctrl.IsActive)
                UpdateActiveState(ctrl, Convert.ToBoolean(e.NewValue));
        }

        /// <summary>
        /// The static and instance versions pick the same states: true shows Remove and false shows
        /// Add.
        /// </summary>
        public static void UpdateActiveState(ShortListRemovePlayer btn, bool isInShortList)
        {
            if (isInShortList)
                VisualStateManager.GoToState(btn, "Remove", true); 
            else
                VisualStateManager.GoToState(btn, "Add", true);
        }

        public void UpdateActiveState(bool isInShortList)
        {
            if (isInShortList)
                VisualStateManager.GoToState(this, "Remove", true);
            else
                VisualStateManager.GoToState(this, "Add", true);
        }

        /// <summary>
        /// Turning active restores Add or Remove from the current IsInShortList. Turning inactive
        /// always goes to Disabled, whatever the list membership.
        /// </summary>
        public static void IsActivePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            ShortListRemovePlayer ctrl = (ShortListRemovePlayer)o;
            if ((bool)e.NewValue == true)
            {
                if (ctrl.IsActive)
                    UpdateActiveState(ctrl, ctrl.IsInShortList);
            }
            else
                VisualStateManager.GoToState(ctrl, "Disabled", true);
        }

        /// <summary>
        /// Private backing events, so that the click handler below can check for subscribers and
        /// raise them.
        /// </summary>
        private event RoutedEventHandler _ClickAdd;
        public event RoutedEventHandler ClickAdd
        {
            add { this._ClickAdd += value; }
            remove { this._ClickAdd -= value; }
        }

        private event RoutedEventHandler _ClickRemove;
        public event RoutedEventHandler ClickRemove
        {
            add { this._ClickRemove += value; }
            remove { this._ClickRemove -= value; }
        }

        public ShortListRemovePlayer()
        {
            InitializeComponent();
            // Runs with the registered defaults, where IsActive is false, so the control starts
            // Disabled. Later values arrive through the callbacks above.
            if (IsActive)
                UpdateActiveState(this, IsInShortList);
            else
                VisualStateManager.GoToState(this, "Disabled", true);

            _buttonRemove.Click += new RoutedEventHandler(_buttonRemove_Click);
            // Both buttons share one handler, so which event fires is decided by the visual state
            // and not by which button was clicked.
            _buttonAdd.Click += new RoutedEventHandler(_buttonRemove_Click);
        }

        void _buttonRemove_Click(object sender, RoutedEventArgs e)
        {
            if (!IsActive)
                return;
            // VisualStateGroup is the state group element named in XAML. Any state other than Add,
            // including Remove, raises ClickRemove. Clicks made while inactive have already
            // returned above.
            if (VisualStateGroup.CurrentState.Name.Equals("Add"))
            {
                if ( _ClickAdd != null)
                    _ClickAdd(this, e);
            }
            else
            {
                if (_ClickRemove != null)
                    _ClickRemove(this, e);
            }
        }

    }
}
