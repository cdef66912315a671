/*
 * Wraps a collapsible quarter panel around a QuarterView held in its resources, and forwards the
 * quarter index, the content list and interface refreshes to that view. The expanded or collapsed
 * visual state follows IsColapsed. Selecting a game in the inner list box expands the panel, and
 * clearing the selection collapses it again.
 */
using SLReplay;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Client
{
    public partial class Quarter : UserControl
    {
        #region View
        /// <summary>
        /// Looks up the view model declared in the XAML resources under QuarterViewDS. The result
        /// is null if that resource is missing or of another type, and the members below use it
        /// without checking.
        /// </summary>
        public QuarterView View { get { return Resources["QuarterViewDS"] as QuarterView; } }
        #endregion

        #region QuarterIndex
        public int QuarterIndex { get { return View.QuarterIndex; } set { View.QuarterIndex = value; } }
        #endregion

        #region IsColapsed

        /// <summary>
        /// Starts true to match the Collapsed state that the constructor enters.
        /// </summary>
        private bool _IsColapsed = true;
        public bool IsColapsed
        {
            get { return _IsColapsed; }
            // Every assignment replays the transition, even when the value has not changed.
            set
            {
                _IsColapsed = value;
                if (_IsColapsed)
                {
                    VisualStateManager.GoToState(this, "Collapsed", true);
                }
                else
                {
                    VisualStateManager.GoToState(this, "Expanded", true);
                }
            }
        }
        #endregion

        #region QuarterContent

        public static readonly DependencyProperty QuarterContentProperty =
            DependencyProperty.Register(
                "QuarterContent",
                typeof(List<GameReplay>),
                typeof(Quarter),
                new PropertyMetadata(null, OnQuarterContentChanged));
        public List<GameReplay> QuarterContent
        {
            get { return (List<GameReplay>)GetValue(QuarterContentProperty); }
            set { SetValue(QuarterContentProperty, value); }
        }
        /// <summary>
        /// Pushes each new list straight into the view. Nothing happens when the sender is not a
        /// Quarter.
        /// </summary>
        private static void OnQuarterContentChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
            Quarter quarter = o as Quarter;
            if (quarter != null)
                quarter.View.QuarterContent = (List<GameReplay>)e.NewValue;
        }

        #endregion

        #region SelectedGame
        /// <summary>
        /// Get the current selected game in the quarter
        /// </summary>
        public GameReplay SelectedGame
        {
            get
            {
                return _quarterListBox.SelectedItem as GameReplay;
            }
            // The state follows what the list box reports after the assignment, not the value
            // passed in: a null selection collapses the panel and anything else expands it.
            set
            {
                _quarterListBox.SelectedItem = value;
                if (SelectedGame == null)
                {
                    IsColapsed = true;
                }
                else
                {
                    IsColapsed = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Subscribers attach directly to the inner list box, so handlers receive its sender and
        /// arguments.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add
            {
                this._quarterListBox.SelectionChanged += value;
            }
            remove
            {
                this._quarterListBox.SelectionChanged -= value;
            }
        }
        public Quarter()
        {
            InitializeComponent();
            // Uses no transition here, so the control starts collapsed without animating.
            VisualStateManager.GoToState(this, "Collapsed", false);
        }

        /// <summary>
        /// Flips between expanded and collapsed on each call, independently of the selection.
        /// </summary>
        private void Collapse(object sender, RoutedEventArgs e)
        {
            IsColapsed = !IsColapsed;
        }

        public void UpdateInterface()
        {
            View.UpdateInterface();
        }
    }
}
