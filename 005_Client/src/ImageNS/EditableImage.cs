/*
 * Holds a width-by-height picture as a flat byte array of four bytes per pixel, filled with
 * SetPixel and encoded to PNG anew on each GetStream call.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Client.ImageNS
{
    /// <summary>A picture drawn pixel by pixel (tinted jerseys, helmets and logos), read back as PNG.</summary>
    public class EditableImage
    {
        private readonly int _width;
        private readonly int _height;
        private readonly byte[] _pixels;

        public EditableImage(int width, int height)
        {
            _width = width;
            _height = height;
            _pixels = new byte[width * height * 4];
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Pixels are stored row by row, so with width 10 the pixel (3, 2) starts at byte (2 *
            // 10 + 3) * 4 = 92.
            int i = (y * _width + x) * 4;
            // The blue, green, red, alpha byte order matches the Bgra32 format GetStream hands to
            // WritePixels.
            _pixels[i] = color.B;
            _pixels[i + 1] = color.G;
            _pixels[i + 2] = color.R;
            _pixels[i + 3] = color.A;
        }

        public Stream GetStream()
        {
            WriteableBitmap bitmap = new WriteableBitmap(_width, _height, 96, 96, PixelFormats.Bgra32, null);
            bitmap.WritePixels(new Int32Rect(0, 0, _width, _height), _pixels, _width * 4, 0);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            MemoryStream stream = new MemoryStream();
            encoder.Save(stream);
            // Rewinds the stream so its reader starts at the PNG's first byte.
            stream.Position = 0;
            return stream;
        }
    }
}
