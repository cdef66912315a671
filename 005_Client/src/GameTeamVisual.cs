/*
 * Draws one side of a play on the playbook field canvas and can remove it again. UpdateDisplay
 * first clears whatever this instance drew before. For each formation item it adds a dot centred
 * on the item's place and, when that item has routes, a polyline from the dot through each route
 * point. Every element added is tracked in _visuals, so CleanDisplay removes only these and leaves
 * the canvas's other children alone.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Server.Sql.Specific;

namespace Client
{
    /// <summary>
    /// The players of a play drawn on the playbook field: a dot per formation place, set from the
    /// field's origin (the defence on the other side of it), and each player's route as a line.
    /// </summary>
    public class GameTeamVisual
    {
        private const double DotSize = 10;
        private readonly PlaybookDisplay _display;
        private readonly Point _originMeter;
        private readonly int _part;
        private readonly List<UIElement> _visuals = new List<UIElement>();

        public GameTeamVisual(PlaybookDisplay display, Point originMeter, int part)
        {
            _display = display;
            _originMeter = originMeter;
            _part = part;
        }

        public void UpdateDisplay(VisualisatorParam param)
        {
            CleanDisplay();
            // Part 0 is drawn in blue, any other part in red.
            Brush brush = _part == 0 ? Brushes.Blue : Brushes.Red;
            foreach (KeyValuePair<int, FormationItemDB> item in param.FormationItemDBDic)
            {
                Point start = ToPixel(item.Value.X, item.Value.Y);
                Ellipse dot = new Ellipse { Width = DotSize, Height = DotSize, Fill = brush };
                if (param.GamePlayerVisualClick != null)
                    dot.MouseLeftButtonDown += (sender, e) => param.GamePlayerVisualClick(sender, e);
                // Shifted by half the dot size so the dot's centre, not its top-left corner, sits
                // on the place.
                Canvas.SetLeft(dot, start.X - DotSize / 2);
                Canvas.SetTop(dot, start.Y - DotSize / 2);
                Add(dot);
                if (param.RouteActionListDic != null && param.RouteActionListDic.ContainsKey(item.Key))
                {
                    Polyline route = new Polyline { Stroke = brush, StrokeThickness = 1 };
                    route.Points.Add(start);
                    foreach (RouteAction action in param.RouteActionListDic[item.Key])
                        route.Points.Add(ToPixel(item.Value.X + action.Argument.X, item.Value.Y + action.Argument.Y));
                    Add(route);
                }
            }
        }

        public void GamePlayerVisualsClear()
        {
            CleanDisplay();
        }

        public void CleanDisplay()
        {
            foreach (UIElement visual in _visuals)
                _display.GetFieldCanvas.Children.Remove(visual);
            _visuals.Clear();
        }

        private Point ToPixel(double xMeter, double yMeter)
        {
            // Part 0 counts Y forward from the origin and the other part counts it backward, so
            // the two sides face each other. With origin Y 50 and player Y 5, the result is 55 for
            // part 0 and 45 otherwise, before conversion to pixels.
            double y = _part == 0 ? _originMeter.Y + yMeter : _originMeter.Y - yMeter;
            return new Point(PixelConverter.MeterToPixel(_originMeter.X + xMeter), PixelConverter.MeterToPixel(y));
        }

        private void Add(UIElement visual)
        {
            _visuals.Add(visual);
            _display.GetFieldCanvas.Children.Add(visual);
        }
    }
}
