/*
 * Builds a sliding sub-menu item: a button with an optional checkbox and a link indicator, whose
 * child SubMenuItems sit on a canvas. The MouseIn and MouseOut visual states reveal and hide those
 * children. Adding a child places it on the canvas, appends its slide and fade animations to the
 * two storyboards found in the constructor, and forwards its Click upward. Resizing rewrites the
 * storyboards' horizontal end points and stacks the children, and CloseChilds hides every level of
 * the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Client.DataView;

namespace Client
{
    public partial class SubMenuItem : UserControl
    {
        /// <summary>
        /// Storyboards of the MouseIn and MouseOut states; every child's animations are appended to
        /// these, so one run moves all children together.
        /// </summary>
        Storyboard AnimMouseIn;
        Storyboard AnimMouseOut;

        /// <summary>
        /// The resource must be a SubMenuItemView, because Items and the constructor dereference
        /// the result.
        /// </summary>
        public SubMenuItemView View
        {
            get { return Resources["SubMenuItemViewDS"] as SubMenuItemView; }
        }

        private string _pageName = string.Empty;

        public ObservableCollection<SubMenuItem> Items
        {
            get { return View.Items; }
        }

        /// <summary>
        /// Turns the link indicator red for an empty name and green otherwise, so null also shows
        /// green; the constructor collapses the indicator, so this colour appears only once
        /// something makes it visible.
        /// </summary>
        public string PageName
        {
            get { return _pageName; }
            set {_pageName = value;
                if (_pageName == string.Empty)
                    _linkState.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
                else
                    _linkState.Fill = new SolidColorBrush(Color.FromArgb(255, 0, 255, 0));
            }
        }

        public string Text
        {
            get { return _button.Content as string; }
            set { _button.Content = value; }
        }

        public Visibility CheckBoxVisibility
        {
            get { return checkBox.Visibility; }
            set { checkBox.Visibility = value; }
        }

        public CheckBox CheckBoxTuto
        {
            get { return checkBox; }
        }
        /// <summary>
        /// A null style is ignored and the button keeps its current style.
        /// </summary>
        public Style ButtonStyle
        {
            get { return _button.Style; }
            set
            {
                if (value != null)
                    _button.Style = value;
            }
        }

        #region animation storyboards variables
        /// <summary>
        /// Durations are in seconds and set the time of the last key frame in each child animation:
        /// 0.5 s to open, 0.1 s to close.
        /// </summary>
        private IEasingFunction GeneralEasingFunction = new CubicEase();
        private double _MouseInDuration = 0.5;
        private double _MouseOutDuration = 0.1;
        #endregion

        public VisualState CurrentState { get; set; }


        public SubMenuItem()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since it stores the Content that
            // InitializeComponent built in the LocalizationLib attached property.
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
            // Red by default, matching an empty PageName; the indicator and the checkbox stay
            // hidden until a caller shows them.
            _linkState.Fill = new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            _linkState.Visibility = Visibility.Collapsed;
            checkBox.Visibility = Visibility.Collapsed;

            Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            this.SizeChanged += new SizeChangedEventHandler(SubMenuItem_SizeChanged);

            CommonStates.CurrentStateChanged += new EventHandler<VisualStateChangedEventArgs>(CommonStates_CurrentStateChanged);

            // FindStoryboard must return a storyboard for both states, because each result is used
            // immediately.
            AnimMouseIn = Client.Utils.AnimationTool.FindStoryboard(LayoutRoot, "CommonStates", "MouseIn");
            // Forces the Canvas.Left path on the first MouseIn child and the second MouseOut
            // child, so that SubMenuItem_SizeChanged finds them by that path and rewrites their
            // key frames.
            Storyboard.SetTargetProperty(AnimMouseIn.Children[0], new PropertyPath("(Canvas.Left)"));

            AnimMouseOut = Client.Utils.AnimationTool.FindStoryboard(LayoutRoot, "CommonStates", "MouseOut");
            Storyboard.SetTargetProperty(AnimMouseOut.Children[1], new PropertyPath("(Canvas.Left)"));
        }

        #region event handler
        /// <summary>
        /// Turns off hit testing on the direct children once the closing animation ends, so
        /// faded-out items take no clicks.
        /// </summary>
        private void AnimMouseOut_Completed(object sender, EventArgs e)
        {
            foreach (SubMenuItem uiElt in Items)
            {
                uiElt.IsHitTestVisible = false;
            }
        }

        private void AnimMouseIn_Completed(object sender, EventArgs e)
        {
            foreach (SubMenuItem uiElt in Items)
            {
                uiElt.IsHitTestVisible = true;
            }
        }

        /// <summary>
        /// Toggles hit testing on the direct children as soon as the state changes rather than when
        /// the animation ends. Deeper levels are handled by their own parent's state.
        /// </summary>
        private void CommonStates_CurrentStateChanged(object sender, VisualStateChangedEventArgs e)
        {
            CurrentState = e.NewState;

            if (CurrentState.Name == "MouseOut")
            {
                foreach (SubMenuItem uiElt in Items)
                {
                    uiElt.IsHitTestVisible = false;
                }
            }
            else if (CurrentState.Name == "MouseIn")
            {
                foreach (SubMenuItem uiElt in Items)
                {
                    uiElt.IsHitTestVisible = true;
                }
            }
        }

        /// <summary>
        /// An empty size is skipped. Otherwise the second key frame of every Canvas.Left animation
        /// in MouseIn, and the first in MouseOut, becomes the new width, replacing the 73 set at
        /// creation; children added after this resize keep 73 until the next one. Each animation
        /// with that path needs enough key frames for the indexing.
        /// </summary>
        private void SubMenuItem_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.IsEmpty == false)
            {
                foreach (Timeline t in AnimMouseIn.Children)
                {
                    if (Storyboard.GetTargetProperty(t).Path == "(Canvas.Left)")
                    {
                        DoubleAnimationUsingKeyFrames d = t as DoubleAnimationUsingKeyFrames;
                        d.KeyFrames[1].Value = e.NewSize.Width;
                    }
                }
                foreach (Timeline t in AnimMouseOut.Children)
                {
                    if (Storyboard.GetTargetProperty(t).Path == "(Canvas.Left)")
                    {
                        DoubleAnimationUsingKeyFrames d = t as DoubleAnimationUsingKeyFrames;
                        d.KeyFrames[0].Value = e.NewSize.Width;
                    }

                }

                // Children copy this item's size and are stacked in list order: with a height of
                // 30, the child at index 2 gets a top of 60.
                foreach (SubMenuItem uiElt in Items)
                {
                    uiElt.Height = e.NewSize.Height;
                    uiElt.Width = e.NewSize.Width;
                    int index = View.Items.IndexOf(uiElt);
                    // This uses the new size, so it stays valid when Height was never set
                    // explicitly.
                    Canvas.SetTop(uiElt, e.NewSize.Height * index);
                }

            }
        }

        /// <summary>
        /// A new child is sized like this item, put at the canvas's left edge, given its animations
        /// and left unclickable until the next MouseIn; its top is set only on a later SizeChanged.
        /// A removed child leaves the canvas and stops forwarding Click, and -= with a new delegate
        /// works because delegates with the same target and method compare equal.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    var uiElt = newItem as SubMenuItem;
                    int index = View.Items.IndexOf(uiElt);
                    uiElt.Height = this.Height;
                    uiElt.Width = this.Width;
                    _menuCanvas.Children.Add(uiElt);
                    Canvas.SetLeft(uiElt, 0);
                    CreateAndAttachAnimIn(uiElt, index);
                    CreateAndAttachAnimOut(uiElt, index);
                    uiElt.Click += new ClickItemEventHandler(uiElt_Click);
                    uiElt.IsHitTestVisible = false;
                }
            }
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    _menuCanvas.Children.Remove(oldItem as UIElement);
                    var uiElt = oldItem as SubMenuItem;
                    uiElt.Click -= new ClickItemEventHandler(uiElt_Click);
                }
            }
        }
        #endregion


        /// <summary>
        /// Re-raises a child's click with the original item as sender, so a subscriber at the top
        /// sees which item was clicked at any depth.
        /// </summary>
        void uiElt_Click(object sender, ClickItemEventArgs e)
        {
            if (Click != null)
                Click(e.Sender, e);
        }


        #region events

        public event ClickItemEventHandler Click;

        /// <summary>
        /// Carries the clicked item and its page name, set once in the constructor and read-only
        /// afterwards.
        /// </summary>
        public class ClickItemEventArgs : EventArgs
        {
            private SubMenuItem _sender;
            private string _pageName;

            public SubMenuItem Sender
            {
                get { return _sender; }
                private set { _sender = value; }
            }

            public string PageName
            {
                get { return _pageName; }
                private set { _pageName = value; }
            }

            public ClickItemEventArgs(SubMenuItem sender, string pageName)
                : base()
            {
                Sender = sender;
                PageName = pageName;
            }
        }

        public delegate void ClickItemEventHandler(object sender, ClickItemEventArgs e);

        #endregion
        #region public 
        /// <summary>
        /// Sets the checked state and the On/Off label together; the cast cannot meet null because
        /// IsChecked was just given a bool.
        /// </summary>
        public void SetCheckBox(bool isChecked)
        {
            checkBox.IsChecked = isChecked;
            if ((bool)checkBox.IsChecked)
                checkBox.Content = "On";
            else
                checkBox.Content = "Off";
        }
        #endregion public

        #region events functions
        /// <summary>
        /// Sends this item and its current PageName, which uiElt_Click in each ancestor passes
        /// upward.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            if (Click != null)
                Click(this, new ClickItemEventArgs(this, PageName));
        }

        private void Checked(object sender, RoutedEventArgs e)
        {
            checkBox.Content = "On";
        }

        private void OnUncheck(object sender, RoutedEventArgs e)
        {
            checkBox.Content = "Off";
        }


        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseIn", true);
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            VisualStateManager.GoToState(this, "MouseOut", true);
        }
        #endregion


        #region create animation
        /// <summary>
        /// Adds two animations for one child to MouseIn, each running from the storyboard's
        /// BeginTime to 0.5 s with cubic easing: Canvas.Left goes from 0 to 73 and opacity from 0
        /// to 1. BeginTime must be set, since reading Value on a null TimeSpan? throws.
        /// </summary>
        private void CreateAndAttachAnimIn(SubMenuItem uiElt, int index)
        {
            DoubleAnimationUsingKeyFrames left = new DoubleAnimationUsingKeyFrames();
            left.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(AnimMouseIn.BeginTime.Value),
                Value = 0,
                EasingFunction = GeneralEasingFunction,
            });
            left.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(_MouseInDuration)),
                Value = 73,
                EasingFunction = GeneralEasingFunction,
            });
            left.Duration = AnimMouseIn.Duration;
            Storyboard.SetTarget(left, uiElt);
            Storyboard.SetTargetProperty(left, new PropertyPath("(Canvas.Left)"));
            AnimMouseIn.Children.Add(left);

            DoubleAnimationUsingKeyFrames opacity = new DoubleAnimationUsingKeyFrames();
            opacity.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(AnimMouseIn.BeginTime.Value),
                Value = 0,
                EasingFunction = GeneralEasingFunction,
            });
            opacity.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(_MouseInDuration)),
                Value = 1,
                EasingFunction = GeneralEasingFunction,
            });
            opacity.Duration = AnimMouseIn.Duration;
            Storyboard.SetTarget(opacity, uiElt);
            Storyboard.SetTargetProperty(opacity, new PropertyPath("(UIElement.Opacity)"));
            AnimMouseIn.Children.Add(opacity);
        }

        /// <summary>
        /// Mirrors CreateAndAttachAnimIn for MouseOut: the child slides from 73 back to 0 and fades
        /// from 1 to 0, ending at 0.1 s, so closing is faster than opening.
        /// </summary>
        private void CreateAndAttachAnimOut(SubMenuItem uiElt, int index)
        {
            // left 
            DoubleAnimationUsingKeyFrames left = new DoubleAnimationUsingKeyFrames();
            left.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(AnimMouseOut.BeginTime.Value),
                Value = 73,
                EasingFunction = GeneralEasingFunction,
            });
            left.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(_MouseOutDuration)),
                Value = 0,
                EasingFunction = GeneralEasingFunction,
            });
            left.Duration = AnimMouseOut.Duration;
            Storyboard.SetTarget(left, uiElt);
            Storyboard.SetTargetProperty(left, new PropertyPath("(Canvas.Left)"));
            AnimMouseOut.Children.Add(left);

            // opacity 
            DoubleAnimationUsingKeyFrames opacity = new DoubleAnimationUsingKeyFrames();
            opacity.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(AnimMouseIn.BeginTime.Value),
                Value = 1,
                EasingFunction = GeneralEasingFunction,
            });
            opacity.KeyFrames.Add(new EasingDoubleKeyFrame()
            {
                KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(_MouseOutDuration)),
                Value = 0,
                EasingFunction = GeneralEasingFunction,
            });
            opacity.Duration = AnimMouseOut.Duration;
            Storyboard.SetTarget(opacity, uiElt);
            Storyboard.SetTargetProperty(opacity, new PropertyPath("(UIElement.Opacity)"));
            AnimMouseOut.Children.Add(opacity);
        }

        /// <summary>
        /// Jumps into MouseOut without transitions, then recurses into each child so a whole branch
        /// closes at once; the recursion stops at items with an empty Items.
        /// </summary>
        public void CloseChilds()
        {
            VisualStateManager.GoToState(this, "MouseOut", false);
            foreach (var item in Items)
            {
                item.CloseChilds();
            }
        }
        #endregion
    }

    
}
