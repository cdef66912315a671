/*
 * Builds a single curved path from StartPoint to EndPoint as a WPF PathGeometry and publishes it
 * through CurrentPath. Setting either point stores it, rebuilds the geometry through UpdatePath,
 * then raises its own change notification after the one for CurrentPath; the constructor builds
 * the initial curve between the defaults (0,0) and (100,100).
 */
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;


namespace Client
{
    public class KickView : PlayBookDataView
    {
        #region attributes
        private Point _startPoint = new Point(0, 0);
        private Point _endPoint = new Point(100, 100);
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
        #endregion

        #region constructors
        public KickView()
        {
            UpdatePath();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Each call creates a new PathGeometry holding one figure with one elliptical arc,
        /// replacing the previous geometry rather than editing it.
        /// </summary>
        private void UpdatePath()
        {
            PathFigure pathFigure       = new PathFigure();
            pathFigure.StartPoint       = StartPoint;

            // Radii are fixed at 100 by 50 whatever the distance between the points; IsLargeArc
            // false picks the shorter of the two possible arcs, and Counterclockwise sets which
            // side of the chord it bulges toward.
            ArcSegment arcSegment       = new ArcSegment();
            arcSegment.IsLargeArc       = false;
            arcSegment.SweepDirection   = SweepDirection.Counterclockwise;
            arcSegment.Point            = EndPoint;
            arcSegment.Size             = new Size(100, 50);

            PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
            pathSegmentCollection.Add(arcSegment);

            pathFigure.Segments = pathSegmentCollection;

            PathFigureCollection pathFigureCollection = new PathFigureCollection();
            pathFigureCollection.Add(pathFigure);

            PathGeometry pathGeometry = new PathGeometry();
            pathGeometry.Figures = pathFigureCollection;

            CurrentPath = pathGeometry;
        }
        #endregion
    }
}
