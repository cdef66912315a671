using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls
{
    /// <summary>
    /// An image read from a resource stream and decoded at the asked size (see ResourceManager.LoadImage).
    /// </summary>
    public class ImageSourceRT
    {
        public ImageSource Source { get; private set; }

        public ImageSourceRT(Stream InStream, int InWidth, int InHeight)
        {
            BitmapImage Image = new BitmapImage();
            Image.BeginInit();
            Image.CacheOption = BitmapCacheOption.OnLoad;
            Image.StreamSource = InStream;
            Image.DecodePixelWidth = InWidth;
            Image.DecodePixelHeight = InHeight;
            Image.EndInit();
            Source = Image;
        }
    }
}
