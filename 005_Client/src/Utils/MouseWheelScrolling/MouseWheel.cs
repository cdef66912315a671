/*
 * Tracks the mouse over one root element at a time. Enable moves the MouseMove subscription onto
 * the new element and drops it from the previous one, and each move stores the pointer position in
 * a static field.
 */
using System.Windows;
using System.Windows.Input;

namespace Client.Utils.MouseWheelScrolling
{
    public static class MouseWheel
    {
        static MouseWheel()
        {
        }

        public static void Enable(UIElement rootElement)
        {
            // A null element is ignored and leaves any earlier subscription in place.
            if (rootElement == null)
                return;

            if (s_rootElement != null)
            {
                s_rootElement.MouseMove -= rootElement_MouseMove;
            }

            s_rootElement = rootElement;
            s_rootElement.MouseMove += rootElement_MouseMove;
        }

        private static void rootElement_MouseMove(object sender, MouseEventArgs e)
        {
            currentPoint = e.GetPosition(null);
        }

        static Point currentPoint;
        static UIElement s_rootElement;
    }
}
