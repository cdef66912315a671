/*
 * Builds an arrow as a WPF PathGeometry from two points: a straight shaft from StartPoint to
 * EndPoint plus a closed triangular head whose tip sits on EndPoint. Changing any of StartPoint,
 * EndPoint, ArrowFactor or ArrowWidthFactor rebuilds the whole geometry through UpdatePath and
 * publishes it via CurrentPath, so bindings receive a new object rather than an edited one. The
 * constructor builds the path once, so CurrentPath is set before any property is assigned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;



namespace Client
{
    public class ArrowView : PlayBookDataView
    {
        #region attributes
        private Point _startPoint   = new Point(0, 0);
        private Point _endPoint     = new Point(100, 100);
        /// <summary>
        /// Fraction of the shaft, measured from StartPoint, where the base of the head sits; 0.8
        /// makes the head cover the last fifth of the line.
        /// </summary>
        private double _arrowFactor = 0.8;
        /// <summary>
        /// Half-width of the head base, in the same units as the points, laid off on each side of
        /// the shaft.
        /// </summary>
        private double _arrowWidthFactor = 2;
        private PathGeometry _currentPath;
        #endregion

        #region accessors
        public PathGeometry CurrentPath
        {
            get { return _currentPath; }
            set
            {
                _currentPath = value;
                RaisePropertyChanged("CurrentPath");
            }
        }

        public Point StartPoint
        {
            get { return _startPoint; }
            set
            {
                // The field is stored before UpdatePath because UpdatePath reads the property
                // getters; the rebuilt CurrentPath is announced before StartPoint itself.
                _startPoint = value;

                UpdatePath();

                RaisePropertyChanged("StartPoint");
            }
        }

        public Point EndPoint
        {
            get { return _endPoint; }
            set
            {
                _endPoint = value;

                UpdatePath();

                RaisePropertyChanged("EndPoint");
            }
        }

        public double ArrowFactor
        {
            get { return _arrowFactor; }
            set
            {
                _arrowFactor = value;

                UpdatePath();

                RaisePropertyChanged("ArrowFactor");
            }
        }

        public double ArrowWidthFactor
        {
            get { return _arrowWidthFactor; }
            set
            {
                _arrowWidthFactor = value;

                UpdatePath();

                RaisePropertyChanged("ArrowWidthFactor");
            }
        }
        #endregion

        #region constructors
        public ArrowView()
        {
            UpdatePath();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Produces two figures: an open one for the shaft and a closed one for the head, drawn
        /// from the tip to the first base corner, then to the second, then back to the tip.
        /// </summary>
        private void UpdatePath()
        {
            PathFigure pathFigureLine = new PathFigure();
            pathFigureLine.StartPoint = StartPoint;

            LineSegment lineSegment = new LineSegment();
            lineSegment.Point = EndPoint;

            PathSegmentCollection pathSegmentCollectionLine = new PathSegmentCollection();
            pathSegmentCollectionLine.Add(lineSegment);

            PathFigure pathFigureArrow      = new PathFigure();
            pathFigureArrow.IsClosed        = true;
            pathFigureArrow.StartPoint      = EndPoint;

            double dy                       = EndPoint.Y - StartPoint.Y;
            double dx                       = EndPoint.X - StartPoint.X;
            double vx                       = Math.Pow(Math.Pow(dx, 2) + Math.Pow(dy, 2), 0.5);

            LineSegment lineSegmentArrowA           = new LineSegment();
            Point relativeArrowHeadOrigin           = new Point(StartPoint.X + (dx * ArrowFactor), StartPoint.Y + (dy * ArrowFactor));
            // dx and dy are reused here and now hold the unit direction scaled by
            // ArrowWidthFactor, and (-dy, dx) is that vector turned a quarter turn. With the
            // defaults (0,0) to (100,100), vx is about 141.42, the base origin is (80,80), the
            // scaled vector is about (1.414, 1.414), so corner A is about (78.59, 81.41) and
            // corner B about (81.41, 78.59).
            dy                                      = ArrowWidthFactor * (dy / vx);
            dx                                      = ArrowWidthFactor * (dx / vx);
            lineSegmentArrowA.Point                 = new Point(relativeArrowHeadOrigin.X - dy, relativeArrowHeadOrigin.Y + dx);

            LineSegment lineSegmentArrowB           = new LineSegment();
            lineSegmentArrowB.Point                 = new Point(relativeArrowHeadOrigin.X + dy, relativeArrowHeadOrigin.Y - dx);

            PathSegmentCollection pathSegmentCollectionArrow = new PathSegmentCollection();
            pathSegmentCollectionArrow.Add(lineSegmentArrowA);
            pathSegmentCollectionArrow.Add(lineSegmentArrowB);

            pathFigureArrow.Segments    = pathSegmentCollectionArrow;
            pathFigureLine.Segments     = pathSegmentCollectionLine;
            PathFigureCollection pathFigureCollection = new PathFigureCollection();
            pathFigureCollection.Add(pathFigureLine);
            pathFigureCollection.Add(pathFigureArrow);

            PathGeometry pathGeometry   = new PathGeometry();
            pathGeometry.Figures        = pathFigureCollection;

            CurrentPath                 = pathGeometry;
        }
        #endregion
    }
}
