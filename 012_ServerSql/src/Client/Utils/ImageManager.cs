/*
 * Holds raw image bytes for a client view and turns them into WPF images, with a packaged GM.png
 * resource as the fallback when bytes are missing or cannot be decoded. An instance gets its
 * Buffer by assignment or from ImportImageFile, which reads a user-picked JPEG or PNG below
 * MaxSize bytes and sets ImageChanged. GetImageSource and GetImage then decode that Buffer. Static
 * helpers convert between WPF colors and packed 32-bit ARGB values and build brushes from them.
 * Every bitmap here uses OnLoad caching, so the pixels are read at EndInit and not later from the
 * stream.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.IO;

namespace Client.Utils
{
    public class ImageManager
    {

        /// <summary>
        /// Result of ImportImageFile. Canceled is chosen only by checking whether Buffer is null
        /// after the dialog, so a cancel while an earlier Buffer is held reports Successed.
        /// </summary>
        public enum Loading
        {
            Successed,
            InvalidImageSize,
            Canceled
        }

        /// <summary>
        /// Set true by ImportImageFile after a successful read and by the parameterless
        /// constructor; the sized constructor starts it false.
        /// </summary>
        public Boolean ImageChanged;

        private const int IMAGE_SIZE = 64;

        private Byte[] _buffer;
        public Byte[] Buffer
        {
            get { return _buffer; }
            set { _buffer = value; }
        }

        private int _maxSize;
        /// <summary>
        /// Upper byte limit for imported files, checked with a strict less-than, so a file of
        /// exactly MaxSize bytes is rejected. It stays 0 under the parameterless constructor, and
        /// then every import fails the size check.
        /// </summary>
        public int MaxSize
        {
            get { return _maxSize; }
            set { _maxSize = value; }
        }


        /// <summary>
        /// Decodes Buffer into a new bitmap. If the bytes are not a recognized image format, the
        /// decoder raises FileFormatException and the shared GM image is returned in its place.
        /// </summary>
        public ImageSource GetImageSource()
        {
            MemoryStream stream = new MemoryStream(_buffer);
            BitmapImage bi = new BitmapImage();

            try
            {
                bi.BeginInit();
                bi.CacheOption = BitmapCacheOption.OnLoad;
                bi.StreamSource = stream;
                bi.EndInit();
            }
            catch (FileFormatException)
            {
                return GetGmImage();
            }

            return bi;
        }

        public static UInt32 ConvertColor(System.Windows.Media.SolidColorBrush brush)
        {
            return ConvertColor(brush.Color);
        }

        /// <summary>
        /// For an sRGB color, Color.ToString gives "#AARRGGBB", so stripping the '#' and parsing
        /// base 16 puts alpha in the top byte: opaque red "#FFFF0000" becomes 0xFFFF0000.
        /// </summary>
        public static UInt32 ConvertColor(System.Windows.Media.Color color)
        {
            String s = color.ToString();
            s = s.Replace("#", "");
            uint result = Convert.ToUInt32(s, 16);
            return result;
        }

        /// <summary>
        /// Inverse of ConvertColor. On a little-endian machine bytes[3] is the top (alpha) byte, so
        /// 0xFF00FF00 gives A=255, R=0, G=255, B=0. A null value gives opaque white.
        /// </summary>
        public static Color GetColor(uint? uintColor)
        {
            if (uintColor != null)
            {
                byte[] bytes = BitConverter.GetBytes(uintColor.Value);
                return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
            }
            else
            {
                return Colors.White;
            }
        }

        /// <summary>
        /// With the default null argument the brush is white.
        /// </summary>
        public static SolidColorBrush GetBrush(uint? uintColor = null)
        {
            return new SolidColorBrush(GetColor(uintColor));
        }

        /// <summary>
        /// Cache for GetGmImage, shared by all instances and filled on the first request.
        /// </summary>
        private static BitmapImage _GmImage;

        /// <summary>
        /// Decodes data only when it is non-empty. Any decoding exception is swallowed and, like
        /// null or empty input, falls through to the GM.png fallback. Unlike GetGmImage, it loads a
        /// new BitmapImage on each call instead of reusing the cache.
        /// </summary>
        public static BitmapImage GetBitmapImageOrDefault(byte[] data)
        {
            BitmapImage bi = null;

            try {
                if (data != null && data.Length != 0)
                {
                    MemoryStream stream = new MemoryStream(data);
                    bi = new BitmapImage();
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = stream;
                    bi.EndInit();
                    return bi;
                }
            }
            catch (Exception) { }
            
            Uri uri = new Uri("/Client;component/Images/GM.png", UriKind.Relative);
            bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.StreamSource = System.Windows.Application.GetResourceStream(uri).Stream;
            bi.EndInit();
            

            return bi;
        }

        /// <summary>
        /// Loads the GM.png pack resource on the first call; later calls return that same
        /// BitmapImage.
        /// </summary>
        public static BitmapImage GetGmImage()
        {
            if (_GmImage == null)
            {
                Uri uri = new Uri("/Client;component/Images/GM.png", UriKind.Relative);
                _GmImage = new BitmapImage();
                Stream s = System.Windows.Application.GetResourceStream(uri).Stream;
                _GmImage.BeginInit();
                _GmImage.CacheOption = BitmapCacheOption.OnLoad;
                _GmImage.StreamSource = s;
                _GmImage.EndInit();
            }
            return _GmImage;
        }


        /// <summary>
        /// Wraps GetImageSource in a new Image control with the given size bounds, so the GM
        /// fallback also applies here.
        /// </summary>
        public Image GetImage(double minWidth, double maxWidth, double minHeight, double maxHeight)
        {
            Image image = new Image();
            image.Source = GetImageSource();
            image.MaxWidth = maxWidth;
            image.MaxHeight = maxHeight;
            image.MinWidth = minWidth;
            image.MinHeight = minHeight;
            return image;
        }

        /// <summary>
        /// Shows an open-file dialog for .jpg or .png files. On confirmation the whole file is read
        /// into Buffer only when its length is below MaxSize; otherwise Buffer is cleared and
        /// InvalidImageSize is returned. With MaxSize 100000, a 99999-byte file loads and a
        /// 100000-byte file is rejected.
        /// </summary>
        public Loading ImportImageFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Image JPEG|*.jpg|Image PNG|*.png";

            // Display OpenFileDialog by calling ShowDialog method 
            bool? result = dlg.ShowDialog();


            if (result.Value == true)
            {
                FileInfo file = new FileInfo(dlg.FileName);
                if (file != null)
                {
                    using (FileStream stream = file.OpenRead())
                    {
                        if (stream.Length < MaxSize)
                        {
                            Buffer = new Byte[stream.Length];
                            stream.Read(Buffer, 0, (int)stream.Length);
                            ImageChanged = true;
                        }
                        else
                        {
                            Buffer = null;
                            return Loading.InvalidImageSize;
                        }
                    }
                }
            }

            if (Buffer == null)
            {
                return Loading.Canceled;
            }
            return Loading.Successed;
        }

        /// <summary>
        /// The limit given here is the one ImportImageFile enforces. ImageChanged starts false
        /// until an import succeeds.
        /// </summary>
        public ImageManager(int maxSize)
        {
            ImageChanged = false;
            MaxSize = maxSize;
        }

        /// <summary>
        /// Leaves MaxSize at 0 and marks the image as changed from the start.
        /// </summary>
        public ImageManager()
        {
            ImageChanged = true;
        }


    }
}
