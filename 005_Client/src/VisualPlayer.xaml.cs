/*
 * WPF user control showing a player as a body shape; its properties pass fill and size to that
 * shape and keep it centred.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Client
{
    public partial class VisualPlayer : UserControl
    {
        public Brush BodyBrush
        {
            get { return this._body.Fill; }
            set { this._body.Fill = value; }
        }

        public double BodyDiameter
        {
            get { return this._body.Height; }
            set
            {
                this._body.Height = value;
                this._body.Width = value;
                // Offsetting by half the diameter centres the body on the canvas origin; a
                // diameter of 20 spans -10 to 10 on both axes.
                Canvas.SetTop(this._body, -0.5 * value);
                Canvas.SetLeft(this._body, -0.5 * value);
            }
        }

        public VisualPlayer()
        {
            InitializeComponent();
        }
    }
}
