using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Client
{
    /// <summary>
    /// The ball of the 2D field view: a small ball centred on the point TwoDFieldBackground moves
    /// it to.
    /// </summary>
    public class VisualBall : UserControl
    {
        private const double Size = 8;

        public VisualBall()
        {
            Content = new Ellipse
            {
                Width = Size,
                Height = Size,
                Fill = new SolidColorBrush(Color.FromRgb(0x8B, 0x45, 0x13)),
                Stroke = Brushes.White,
                StrokeThickness = 1,
                Margin = new Thickness(-Size / 2, -Size / 2, 0, 0)
            };
        }
    }
}
