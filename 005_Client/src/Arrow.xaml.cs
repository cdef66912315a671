/*
 * Exposes an arrow control whose endpoints and head proportions live on an ArrowView resource and
 * whose brushes go to the _arrow element, so callers can set plain properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Client
{
	public partial class Arrow : UserControl
	{
        public Point Start { get { return View.StartPoint; } set { View.StartPoint = value; } }
        public Point End { get { return View.EndPoint; } set { View.EndPoint = value; } }

        public Brush Fill { get { return this._arrow.Fill; } set { this._arrow.Fill = value; } }
        public Brush Stroke { get { return this._arrow.Stroke; } set { this._arrow.Stroke = value; } }

        public double ArrowFactor { get { return View.ArrowFactor; } set { View.ArrowFactor = value; } }
        public double ArrowWidthFactor { get { return View.ArrowWidthFactor; } set { View.ArrowWidthFactor = value; } }

        /// <summary>
        /// Looks up the resource on every access. If the key is absent or holds another type, the
        /// cast yields null and the forwarding properties above throw.
        /// </summary>
        public ArrowView View { get { return this.Resources["ArrowViewDS"] as ArrowView; } }
        
		public Arrow() { this.InitializeComponent(); }
	}
}
