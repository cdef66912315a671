/*
 * Converts between meters and pixels with one process-wide scale factor, which
 * SetMeterToPixelCoeff must set before use. The Point overloads scale both axes by the same
 * factor.
 */
using System.Windows;

namespace Client
{
    public class PixelConverter
    {
        /// <summary>
        /// Defaults to 0, so until it is set MeterToPixel returns 0 and PixelToMeter divides by
        /// zero, giving infinity or NaN. With a factor of 20, 2.5 m gives 50 px.
        /// </summary>
        private static double _coeffMeterToPixel;

        public static void SetMeterToPixelCoeff(double coeff)
        {
            _coeffMeterToPixel = coeff;
        }

        public static double MeterToPixel(double valueInMeter)
        {
            return valueInMeter * _coeffMeterToPixel;
        }

        public static double PixelToMeter(double valueInPixel)
        {
            return valueInPixel / _coeffMeterToPixel;
        }

        public static Point MeterToPixel(Point meter)
        {
            return new Point { X = MeterToPixel(meter.X), Y = MeterToPixel(meter.Y) };
        }

        public static Point PixelToMeter(Point pixel)
        {
            return new Point { X = PixelToMeter(pixel.X), Y = PixelToMeter(pixel.Y) };
        }
    }
}
