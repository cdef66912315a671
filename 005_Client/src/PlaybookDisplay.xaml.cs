/*
 * Code-behind for a field display control that scales a canvas from meters to pixels, draws one
 * team's game through a GameTeamVisual, and zooms the canvas on mouse focus. The constructor loads
 * CommonData, sets the pixels-per-meter coefficient and computes the field origin; Init must then
 * be called before UpdateDisplay or CleanDisplay, since both use the GameTeamVisual it creates.
 * UpdateDisplayGame fetches a game asynchronously and GetSilverGameCompleted feeds the result to
 * UpdateDisplay, with a loading indicator shown in between.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.ComponentModel;

namespace Client
{
    public partial class PlaybookDisplay : UserControl
    {
        #region attributes
        public static readonly DependencyProperty IsZoomEnabledProperty =
            DependencyProperty.Register("IsZoomEnabled", typeof(bool), typeof(PlaybookDisplay), new PropertyMetadata(false));

        /// <summary>
        /// The change callback fires only when ZoomOrigin changes, so the default (0.5, 0.2) is
        /// never pushed to the canvas; its RenderTransformOrigin keeps its own value until
        /// ZoomOrigin is set.
        /// </summary>
        public static readonly DependencyProperty ZoomOriginProperty =
            DependencyProperty.Register("ZoomOrigin", typeof(Point), typeof(PlaybookDisplay), new PropertyMetadata(new Point(0.5, 0.2),
                new PropertyChangedCallback(OnZoomOriginChanged)));

        /// <summary>
        /// Canvas width is divided by this to get the pixels-per-meter coefficient; for example, a
        /// canvas 976 pixels wide gives 20.
        /// </summary>
        private const float m_fieldWidthInMeters = 48.8f;
        private Point _originAbsoluteMeter;

        private GameTeamVisual _gameTeamVisual;
        #endregion

        #region accessors
        public Canvas GetFieldCanvas
        {
            get { return FieldCanvas; }
        }
        public bool IsDesignTime
        {
            get { return true; }
        }

        public bool IsZoomEnabled
        {
            get { return (bool)GetValue(IsZoomEnabledProperty); }
            set { SetValue(IsZoomEnabledProperty, value); }
        }

        public Point ZoomOrigin
        {
            get { return (Point)GetValue(ZoomOriginProperty); }
            set { SetValue(ZoomOriginProperty, value); }
        }

        private static void OnZoomOriginChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlaybookDisplay display = o as PlaybookDisplay;
            if (display != null)
            {
                display.UpdateZoomOrigin((Point)e.NewValue);
            }
        }
        #endregion

        #region structures
        private struct RenderRectangle
        {
            public double Left;
            public double Top;
            public Size Size;
            public RenderRectangle(double left, double top, Size size)
            {
                Left = left;
                Top = top;
                Size = size;
            }
        }
        #endregion

        #region constructors
        public PlaybookDisplay()
        {
            // Runs before InitializeComponent and on every construction, rebuilding the shared
            // static dictionaries each time.
            CommonData.Init();

            InitializeComponent();
            PixelConverter.SetMeterToPixelCoeff(FieldCanvas.Width / m_fieldWidthInMeters);
            _originAbsoluteMeter = InitAbsolutePoint();

            // In the designer, no completion handler is attached.
            if (!DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                getSilverGame.Completed += new EventHandler<DataBaseLite.GetSilverGameCompletedEventArgs>(GetSilverGameCompleted);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// OFFENSIVE selects part 0 and DEFENSIVE part 1; any other group, such as SPECIAL, falls
        /// back to 0.
        /// </summary>
        public void Init(Server.Sql.TypeGameGroup gtg)
        {
            int iPart = 0;
            switch(gtg)
            {
                case Server.Sql.TypeGameGroup.OFFENSIVE : iPart = 0; break; 
                case Server.Sql.TypeGameGroup.DEFENSIVE : iPart = 1; break; 
            }

            if (_gameTeamVisual != null)
            {
                _gameTeamVisual.GamePlayerVisualsClear();
            }
            
            // The new visual gets the origin computed in the constructor and the selected part
            // index.
            _gameTeamVisual = new GameTeamVisual(this, _originAbsoluteMeter, iPart);
        }

        public void UpdateZoomOrigin(Point point)
        {
            // RenderTransformOrigin is relative to the canvas size, so (0.5, 0.2) means half its
            // width and a fifth of its height.
            FieldCanvas.RenderTransformOrigin = point;
        }

        public void UpdateDisplay(Server.Sql.Specific.SilverGame silverGame)
        {
            VisualisatorParam param = new VisualisatorParam(silverGame);

            _gameTeamVisual.UpdateDisplay(param);
        }
        #endregion

        #region DataBase
        DataBaseLite.GetSilverGame getSilverGame = new DataBaseLite.GetSilverGame();
        public void UpdateDisplayGame(Server.Sql.FullObject.SqlFullGame sqlFullGame)
        {
            Utils.LoadingManager.Instance.StartWaiting();

            // A new request object is created per call, and this control is passed as user state,
            // which the completion handler checks before acting.
            getSilverGame = new DataBaseLite.GetSilverGame();
            getSilverGame.Completed += new EventHandler<DataBaseLite.GetSilverGameCompletedEventArgs>(GetSilverGameCompleted);
            getSilverGame.DoWork(sqlFullGame, this, Utils.Identifier.Instance.IdWorld);
        }
        public void CleanDisplay()
        {
            _gameTeamVisual.CleanDisplay();
        }



        private Point InitAbsolutePoint()
        {
            Point point = new Point();
            // The origin sits at the canvas's horizontal center and at the fraction
            // Constant.FIELD_HEIGHT_CENTER of its height, converted to meters.
            point.X = PixelConverter.PixelToMeter(FieldCanvas.Width/ 2);
            point.Y = PixelConverter.PixelToMeter(FieldCanvas.Height*Constant.FIELD_HEIGHT_CENTER);
            return point;
        }
        #endregion

        #region private methods

        private void GetSilverGameCompleted(Object sender, DataBaseLite.GetSilverGameCompletedEventArgs e)
        {
            // Ignores completions whose user state is another object.
            if (e.UserState == this)
            {
                if (e.Error == null)
                {
                    Server.Sql.Specific.SilverGame endGame = e.Result;
                    UpdateDisplay(endGame);

                    Utils.LoadingManager.Instance.StopWaiting();
                }
                else
                {
                    // On error, the loading indicator is stopped as on success, and the display
                    // keeps its previous content.
                    FootUsPage.CurrentPage.ShowMessageBox("ERROR_COM", true);
                    Utils.LoadingManager.Instance.StopWaiting();
                    return;
                }
            }
        }

        #region line outline management
        private double GetMaxX(Polyline line)
        {
            // These helpers use LINQ Max and Min, which throw InvalidOperationException on a
            // polyline with no points.
            return line.Points.Max(point => point.X);
        }

        private double GetMinX(Polyline line)
        {
            return line.Points.Min(point => point.X);
        }

        private double GetMaxY(Polyline line)
        {
            return line.Points.Max(point => point.Y);
        }

        private double GetMinY(Polyline line)
        {
            return line.Points.Min(point => point.Y);
        }
        #endregion
        #endregion

        #region event handlers

        #region zoom behavior
        private void OnFocusZoneEnter(object sender, MouseEventArgs e)
        {
            // With zoom disabled, mouse enter and leave leave the visual state unchanged; the true
            // argument plays the state transitions.
            if (IsZoomEnabled)
            {
                VisualStateManager.GoToState(this, "FocusIn", true);
            }
        }

        private void OnfocusZoneLeave(object sender, MouseEventArgs e)
        {
            if (IsZoomEnabled)
            {
                VisualStateManager.GoToState(this, "FocusOut", true);
            }
        }
        #endregion
        #endregion        
    }
}
