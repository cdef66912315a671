/*
 * Draws a kick as a shape between two points. Start and End are forwarded to a KickView found in
 * the control's resources, while Fill and Stroke go straight to the inner _kick element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Client
{
    /// <summary>
    /// Interaction logic for Kick.xaml
    /// </summary>
    public partial class Kick : UserControl
    {
        public Kick()
        {
            InitializeComponent();
        }

        public Point Start
        {
            get
            {
                return View.StartPoint;
            }
            set
            {
                View.StartPoint = value;
            }
        }

        public Point End
        {
            get
            {
                return View.EndPoint;
            }
            set
            {
                View.EndPoint = value;
            }
        }

        public Brush Fill
        {
            get
            {
                return _kick.Fill;
            }
            set
            {
                _kick.Fill = value;
            }
        }

        public Brush Stroke
        {
            get
            {
                return _kick.Stroke;
            }
            set
            {
                _kick.Stroke = value;
            }
        }

        /// <summary>
        /// The resources are looked up by key on each access. The as-cast gives null if the entry
        /// is missing or is not a KickView, and Start and End would then throw.
        /// </summary>
        public KickView View
        {
            get
            {
                return Resources["KickViewDS"] as KickView;
            }
        }
    }
}
