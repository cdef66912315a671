/*
 * Static helpers that build new WPF point and double collections by adding each element of a
 * source collection one at a time, either unchanged or multiplied by a factor.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;

namespace Client
{
    public class CopyObject
    {
        /// <summary>
        /// Adds each point in enumeration order to a new collection, so changing the result's
        /// membership leaves the source's membership unchanged.
        /// </summary>
        public static PointCollection CopyPointCollection(PointCollection pointSource)
        {
            PointCollection ret = new PointCollection();
            foreach (Point s in pointSource)
            {
                ret.Add(s);
            }
            return ret;
        }

        public static DoubleCollection CopyDoubleCollection(DoubleCollection doubleSource)
        {
            DoubleCollection ret = new DoubleCollection();
            foreach (double s in doubleSource)
            {
                ret.Add(s);
            }
            return ret;
        }

        /// <summary>
        /// Scales each value by factor, for example {2, 4} with factor 0.5 gives {1, 2}; an empty
        /// source gives an empty collection.
        /// </summary>
        public static DoubleCollection ModifyDoubleCollection(DoubleCollection doubleSource, double factor)
        {
            DoubleCollection ret = new DoubleCollection();
            foreach (double s in doubleSource)
            {
                ret.Add(s * factor);
            }
            return ret;
        }
    }
}
