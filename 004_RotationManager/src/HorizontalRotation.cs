/*
 * Arranges the children of a Canvas around an ellipse and rotates them like a carousel. On each
 * frame raised by CompositionTarget.Rendering, the current angle `initial` moves toward the target
 * angle `objectif` by `speed`. UpdateRotor then places, scales and stacks each child from that
 * angle, and fades it when opacity is turned on. Left, Right and clicks on a child only change the
 * target, and a click also raises ElementClicked. Every child must be a FrameworkElement, because
 * its Width and Height are read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Media.Effects;


namespace RotationManager
{
    /// <summary>
    /// This will manage the rotation of any arbitrary object
    /// </summary>
    public class HorizontalRotation
    {
        protected Canvas working;
        /// <summary>
        /// The item whose angle is PI/2 has a sine of 1. It sits lowest on the canvas, at full
        /// scale and in front. With both angles starting at PI/2, child 0 starts there.
        /// </summary>
        protected double initial = Math.PI / 2.0;
        protected double objectif = Math.PI / 2.0;
        /// <summary>
        /// Works out to 0.025 radians per frame.
        /// </summary>
        protected double speed = 1.0 * 50 / 2000;
        protected double perspective = 2;
        protected double radius_x = 250;
        protected double radius_y = 150;
        protected double center_x;
        protected double center_y;
        protected bool workWithOpacity;
        public delegate void Clicked(UIElement elem);

        public Clicked ElementClicked;

        /// <summary>
        /// Return or set the rotation speed.
        /// This is the angle, in radians, added on each rendered frame; the bigger it is, the faster the rotation will be.
        /// </summary>
        public double Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        /// <summary>
        /// Return or set the perspectinve of the rotation.
        /// The more it is, the more items will behave like in a smooth curve.
        /// </summary>
        public double Perspective
        {
            get { return perspective; }
            set
            {
                // Zero becomes 1 because UpdateRotor divides by perspective.
                if (value != 0)
                    perspective = value;
                else perspective = 1;

                UpdateRotor();
            }
        }

        /// <summary>
        /// Return or set the RadiusX of the working ellipse
        /// </summary>
        public double RadiusX
        {
            get { return radius_x; }
            set
            {
                // Zero becomes double.MinValue for both radii, so radius_y is never zero where
                // UpdateRotor divides by it.
                if (value != 0)
                    radius_x = value;
                else
                    radius_x = double.MinValue;
                UpdateRotor();
            }
        }

        /// <summary>
        /// Return or set the RadiusY of the working ellipse.
        /// </summary>
        public double RadiusY
        {
            get { return radius_y; }
            set
            {
                if (value != 0)
                    radius_y = value;
                else
                    radius_y = double.MinValue;
                UpdateRotor();
            }
        }

        /// <summary>
        /// Return or set the CenterX of the working ellipse.
        /// </summary>
        public double CenterX
        {
            get { return center_x; }
            set { center_x = value; UpdateRotor(); }
        }

        /// <summary>
        /// Return or set teh centerY of the working ellipse;
        /// </summary>
        public double CenterY
        {
            get { return center_y; }
            set { center_y = value; UpdateRotor(); }
        }

        public bool WorkWithOpacity
        {
            get { return workWithOpacity; }
            set
            {
                workWithOpacity = value;
                // When opacity is turned off, UpdateRotor stops setting Opacity, so each child is
                // reset to fully opaque here.
                if (workWithOpacity)
                {
                    UpdateRotor();
                }
                else for (int a = 0; a < working.Children.Count; a++) working.Children[a].Opacity = 1.0;
            }
        }


        public HorizontalRotation(Canvas wk)
        {
            working = wk;
            // Click handlers are attached only to the children present at this point.
            for(int a = 0; a < working.Children.Count; a++)working.Children[a].MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
            UpdateRotor();
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        public HorizontalRotation(Canvas wk, double cx, double cy)
        {
            center_x = cx;
            center_y = cy;
            working = wk;
            for (int a = 0; a < working.Children.Count; a++) working.Children[a].MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
            UpdateRotor();
            CompositionTarget.Rendering += new EventHandler(CompositionTarget_Rendering);
        }

        public void Left()
        {
            // Moves the target by PI/n, which is half the 2PI/n spacing. With 4 children, two
            // calls shift the ring by one item.
            objectif += Math.PI/working.Children.Count;
        }

        public void Right()
        {
            objectif -= Math.PI/working.Children.Count;
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // In C#, % keeps the sign of the dividend, so a negative result is lifted into the
            // range [0, 2PI).
            initial %= 2.0 * Math.PI;
            if (initial < 0) initial += 2.0 * Math.PI;

            // Chooses the target so that the clicked index i satisfies seg*i + objectif = PI/2,
            // which brings it to the front. The smallest possible value is above -2PI, so adding
            // one turn is enough.
            objectif = Math.PI/2 - working.Children.IndexOf((UIElement)sender) * (Math.PI * 2.0) / working.Children.Count;

            if (objectif < 0)
                objectif += Math.PI * 2.0;

            // Takes the shorter way round. For example, with initial 0.2 and objectif 6.0, initial
            // becomes about 6.48, so the ring turns back by 0.48 instead of forward by 5.8.
            if (Math.Abs(objectif - initial) > Math.PI)
            {
                if (initial > objectif)
                    initial -= Math.PI * 2.0;
                else
                    initial += Math.PI * 2.0;
            }

            if (ElementClicked != null) ElementClicked((UIElement)sender);
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            // Each step is clamped so the angle lands exactly on the target and never swings past
            // it.
            if (Math.Abs(initial - objectif) > 0.0001)
            {
                if (objectif > initial){
                    initial += speed;
                    if (initial > objectif) initial = objectif; 
                }
                else{
                    initial -= speed;
                    if (initial < objectif) initial = objectif;
                }

                UpdateRotor();
            }
        }


        public void UpdateRotor()
        {
            double seg = Math.PI * 2.0 / working.Children.Count;
            for (int a = 0; a < working.Children.Count; a++)
            {
                // The factor is 1 + (sin - 1)/perspective. It ranges from 1 at the front down to 1
                // - 2/perspective at the back, which is 0 when perspective is 2.
                if(workWithOpacity)working.Children[a].Opacity = 1.0 + ( (Math.Sin(seg * a + initial) * radius_y - radius_y ) / (perspective * radius_y));
                ScaleTransform st = new ScaleTransform();
                st.ScaleX = st.ScaleY = 1.0 + ((Math.Sin(seg * a + initial) * radius_y - radius_y) / (perspective * radius_y));

                working.Children[a].RenderTransform = st;
                // Subtracting half the scaled size centres the element on its point of the
                // ellipse. Height uses ScaleX, which is the same as ScaleY.
                Canvas.SetLeft(working.Children[a],
                    (Math.Cos(seg * a + initial) * radius_x) + center_x - ((FrameworkElement)working.Children[a]).Width * st.ScaleX / 2);
                Canvas.SetTop(working.Children[a],
                    (Math.Sin(seg * a + initial) * radius_y) + center_y - ((FrameworkElement)working.Children[a]).Height * st.ScaleX / 2);

                // The Z-index runs from radius_y at the back to 3*radius_y at the front (150 to
                // 450 by default), so nearer items draw on top.
                Panel.SetZIndex(working.Children[a], (int)(((Math.Sin(seg * a + initial) * radius_y )+2.0*radius_y)));
            }
        }
    }

}
