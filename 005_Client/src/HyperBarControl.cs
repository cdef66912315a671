using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Client
{
    /// <summary>An item of the hyperbar (Hyperbar.xaml's toolBar): the page it opens, grown as the mouse nears it.</summary>
    public class HyperBarControl : UserControl
    {
        private readonly ScaleTransform _scale = new ScaleTransform(1, 1);

        public string PageName { get; set; }
        public float ScaleDefault { get; set; }

        public HyperBarControl()
        {
            PageName = string.Empty;
            ScaleDefault = 1;
            RenderTransformOrigin = new Point(0.5, 1);
            RenderTransform = _scale;
        }

        public void ResetScale()
        {
            ScaleTo(ScaleDefault, false);
        }

        public void ScaleTo(float scale, bool animate)
        {
            _scale.ScaleX = scale;
            _scale.ScaleY = scale;
        }
    }
}
