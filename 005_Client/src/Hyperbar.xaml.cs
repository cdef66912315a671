/*
 * Implements a magnifying toolbar. As the mouse moves over toolBar, each HyperBarControl child is
 * scaled up according to how close the pointer is, horizontally, to the child's centre, and the
 * children return to their default scale when the pointer leaves the bar. HyperItemClick passes
 * click subscriptions on to the children's MouseLeftButtonDown. ControlContent exposes the
 * control's content through the shared localized-control dependency property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Client
{
    public partial class Hyperbar : UserControl
    {
        public object ControlContent
        {
            get { return GetValue(LocalizationLib.LocalizedControl.ControlContentProperty); }
            set { SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, value); }
        }
        public Hyperbar()
        {
            InitializeComponent();
            // Copies the content built by InitializeComponent into ControlContentProperty so that
            // ControlContent returns it; before that call there is no content to copy.
            SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, Content);
        }
        private void ResetScales()
        {
            foreach (var child in toolBar.Children)
            {
                var hyperBarControl = child as HyperBarControl;
                if (hyperBarControl != null)
                    hyperBarControl.ResetScale();
            }
        }

        private void toolBar_MouseMove(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(toolBar);
            // A position outside the bar's bounds resets every child instead of magnifying any.
            if (p.X < 0 || p.Y < 0 || p.X > toolBar.ActualWidth || p.Y > toolBar.ActualHeight)
            {
                ResetScales();
                return;
            }
            foreach (var child in toolBar.Children)
            {
                var hyperBarControl = child as HyperBarControl;
                if (hyperBarControl != null)
                {
                    var p2 = e.GetPosition(hyperBarControl);
                    // d is the horizontal distance from the pointer to the child's centre; a child
                    // more than 100 units away falls back to its default scale.
                    var d = Math.Abs(p2.X - hyperBarControl.ActualWidth / 2);

                    if (d > 100)
                    {
                        hyperBarControl.ResetScale();
                    }
                    else
                    {
                        var defaultScale = hyperBarControl.ScaleDefault;
                        // The extra scale falls from 1 at the centre to 0 at distance 100. For d =
                        // 50, (0.5)^1.23 ≈ 0.43 is added to ScaleDefault.
                        hyperBarControl.ScaleTo((float)Math.Pow((100 - d) / 100, 1.23) + defaultScale, false);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribing hooks the handler to each child present at that moment, so children added
        /// later don't receive it. Removing the handler detaches it only from the current children.
        /// </summary>
        public event MouseButtonEventHandler HyperItemClick
        {
            add
            {
                foreach (var child in toolBar.Children)
                {
                    var hyperBarControl = child as HyperBarControl;
                    hyperBarControl.MouseLeftButtonDown += value;
                }
            }
            remove
            {
                foreach (var child in toolBar.Children)
                {
                    var hyperBarControl = child as HyperBarControl;
                    hyperBarControl.MouseLeftButtonDown -= value;
                }
            }
        }

        private void toolBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void toolBar_MouseLeave(object sender, MouseEventArgs e)
        {
            ResetScales();
        }
    }
}
