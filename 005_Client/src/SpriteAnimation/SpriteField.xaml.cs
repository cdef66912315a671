/*
 * Draws a football field on a canvas and maps field coordinates in meters to canvas pixels. At
 * construction it reads the canvas positions of marker controls and turns them into three
 * pixel-per-meter vectors, DX, DY and DZ. The markers are the origin Zero, a point across the
 * width, a point along the length and a point 10 m above the origin. Every placement method then
 * computes pixel = Zero + DX·x + DY·y (+ DZ·z), and GetPixelPosition inverts the flat case. The
 * IdTeamLocal dependency property is forwarded to SpriteFieldView, which fetches the team and
 * exposes it for binding.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.ComponentModel;

using DataBaseLite.Handler;
using Server.Sql;
using Server.Sql.Object;
using Client.Utils;
using ShadowScheduler;
using Vector = System.Windows.Vector;

namespace Client.SpriteAnimation
{
    /// <summary>
    /// Holds the local team for binding. Setting a new id starts a fetch through ServerData whose
    /// completion callback fills TeamLocal; assigning the current id again does nothing.
    /// </summary>
    public class SpriteFieldView : DataView.DataView
    {
        ulong m_IdTeamLocal;
        FullTeam m_TeamLocal;


        public ulong IdTeamLocal
        {
            get { return m_IdTeamLocal; }
            set
            {
                if (m_IdTeamLocal != value)
                {
                    m_IdTeamLocal = value;
                    RaisePropertyChanged("IdTeamLocal");
                    GetTeamLocalData();
                }
            }
        }

        public FullTeam TeamLocal
        {
            get
            {
                return m_TeamLocal;
            }
            set
            {
                if (m_TeamLocal != value)
                {
                    m_TeamLocal = value;
                    RaisePropertyChanged("TeamLocal");
                }
            }
        }

        /// <summary>
        /// An id of 0 is the dependency property default and sends no request, so TeamLocal keeps
        /// its previous value.
        /// </summary>
        private void GetTeamLocalData()
        {
            if (IdTeamLocal != 0)
            {
                ServerData.Instance.SelectFullTeam(IdTeamLocal, new ServerData.SelectFullTeamCompleted(OnTeamUpReceived));
            }
        }

        public void OnTeamUpReceived(FullTeam team)
        {
            TeamLocal = team;
        }

        public SpriteFieldView()
            : base()
        {
            // In the designer a placeholder team is set so the bound XAML shows sample text.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                TeamLocal = new FullTeam()
                {
                    sqlTeam = new SqlTeam()
                    {
                        Name = "Name Visitor",
                        City = "CityVisitor",
                        ColorSecondary = 0xFF000000 | 0x3500BF
                    }
                };
            }
        }
    }

    /// <summary>
    /// Interaction logic for SpriteField.xaml
    /// </summary>
    public partial class SpriteField : UserControl
    {
        #region Dependency properties
        /// <summary>
        /// Defaults to 0, which the view treats as no team.
        /// </summary>
        public static readonly DependencyProperty IdTeamLocalProperty =
            DependencyProperty.Register("IdTeamLocal", typeof(ulong), typeof(SpriteField), new PropertyMetadata(0uL, OnIdTeamLocalChanged));

        public ulong IdTeamLocal
        {
            get { return (ulong)GetValue(IdTeamLocalProperty); }
            set { SetValue(IdTeamLocalProperty, value); }
        }
        #endregion

        #region Const
        /// <summary>
        /// 0.9144 m is the international yard, and its reciprocal gives yards per meter, so 10 m is
        /// about 10.936 yd.
        /// </summary>
        private static readonly double OneYardInMeter = 0.9144;
        private static readonly double OneMeterInYard = 1.0 / OneYardInMeter;
        #endregion

        #region Constructor
        /// <summary>
        /// DX, DY and DZ must be computed first because GetPixelPosition divides by their
        /// components. The marker positions they read come from the XAML loaded by
        /// InitializeComponent.
        /// </summary>
        public SpriteField()
        {
            InitializeComponent();

            DX = ComputeDX();
            DY = ComputeDY();
            DZ = ComputeDZ();

            // Each entry is a marker's position converted back to meters (GetPixelPosition returns
            // meters, not pixels), or the midpoint of two such positions.
            m_Directions = new List<Vector>();

            m_Directions.Add(GetPixelPosition(XnegYneg));

            m_Directions.Add(GetPixelPosition(XposYpos));

            m_Directions.Add(GetPixelPosition(XnegYneg));

            m_Directions.Add((GetPixelPosition(XnegYneg) + GetPixelPosition(XnegYpos)) / 2);

            m_Directions.Add((GetPixelPosition(XposYpos) + GetPixelPosition(XnegYneg)) / 2);

            m_Directions.Add(GetPixelPosition(XnegYpos));


        }
        #endregion

        #region Properties
        public SpriteFieldView View
        {
            get
            {
                return Resources["SpriteFieldViewDataSource"] as SpriteFieldView;
            }
        }

        public Canvas Field
        {
            get
            {
                return _spriteFieldCanvas;
            }
        }

        #region Banners
        public void SetTeamNameAndCity(string homeTeamName, string city)
        {
        }
        #endregion
        #endregion

        #region Local properties using meter and yard
        public double _XTesterInMeter;
        public double _YTesterInMeter;


        /// <summary>
        /// Setting either coordinate moves the PosTester marker using the stored value of the other
        /// coordinate, so the two can be set in any order.
        /// </summary>
        public double XTesterInMeter
        {
            get { return _XTesterInMeter; }
            set
            {
                _XTesterInMeter = value;
                SetPixelPosition(value, YTesterInMeter);
            }
        }
        public double YTesterInMeter
        {
            get { return _YTesterInMeter; }
            set
            {
                _YTesterInMeter = value;
                SetPixelPosition(XTesterInMeter, value);
            }
        }

        /// <summary>
        /// Yard views of the same values. Setting one converts it to meters and goes through the
        /// meter setter, which also moves PosTester; for example, 10 yd sets 9.144 m.
        /// </summary>
        public double XTesterInYard
        {
            get
            {
                return MeterToYard(XTesterInMeter);
            }
            set
            {
                XTesterInMeter = YardToMeter(value);
            }
        }
        public double YTesterInYard
        {
            get
            {
                return MeterToYard(YTesterInMeter);
            }
            set
            {
                YTesterInMeter = YardToMeter(value);
            }
        }


        /// <summary>
        /// From yard unit to meter
        /// </summary>
        /// <param name="yard">the value in yard</param>
        /// <returns>The value in meter</returns>
        public static double YardToMeter(double yard)
        {
            return OneYardInMeter * yard;
        }

        /// <summary>
        /// From meter unit to yard
        /// </summary>
        /// <param name="meter">the value in meter</param>
        /// <returns>The value in yard</returns>
        public static double MeterToYard(double meter)
        {
            return OneMeterInYard * meter;
        }

        #region Class members

        /* The field witdh (48.8 m) */
        public static readonly double FieldWidthInMeter = 48.8;

        /* The field height (109.7 m) */
        private static readonly double FieldHeightInMeter = 109.7;

        /* The height of the Zero_10mZ control point above Zero (10 m) */
        private static readonly double DzInMeter = 10.0;

        /* Vectors heading across the field, along the field, parallel to player icons. */
        List<Vector> m_Directions;

        private Vector DX;
        private Vector DY;
        private Vector DZ;
        #endregion
        #endregion

        #region Members functions

        #region Computing Functions

        // Return the lenght of the vector : lenght = sqrt( x*x + y*y )
        private double ComputeVectorLengh(double x, double y)
        {
            return System.Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
        }

        /// <summary>
        /// Pixel offset per meter across the width: the pixel vector from XnegYneg to XposYneg
        /// divided by 48.8 m. Markers 488 px apart horizontally give DX = (10, 0).
        /// </summary>
        private Vector ComputeDX()
        {
            double x = Canvas.GetLeft(XposYneg) - Canvas.GetLeft(XnegYneg);
            double y = Canvas.GetTop(XposYneg) - Canvas.GetTop(XnegYneg);

            return new Vector(x / FieldWidthInMeter, y / FieldWidthInMeter);
        }

        /// <summary>
        /// The same for the length, from XnegYneg to XnegYpos over 109.7 m. This vector can have
        /// both X and Y components, which is why GetPixelPosition solves a 2×2 system.
        /// </summary>
        private Vector ComputeDY()
        {
            double x = Canvas.GetLeft(XnegYpos) - Canvas.GetLeft(XnegYneg);
            double y = Canvas.GetTop(XnegYpos) - Canvas.GetTop(XnegYneg);

            return new Vector(x / FieldHeightInMeter, y / FieldHeightInMeter);
        }

        /// <summary>
        /// Height only moves sprites vertically: the Y part is the vertical pixel distance from
        /// Zero to Zero_10mZ divided by 10 m, and the X part is 0. If Zero_10mZ sits above Zero, Y
        /// is negative and positive heights move sprites up.
        /// </summary>
        private Vector ComputeDZ()
        {
            double y = Canvas.GetTop(Zero_10mZ) - Canvas.GetTop(Zero);

            return new Vector(0.0, y / DzInMeter);
        }
        #endregion


        /// <summary>
        /// Thin wrappers over the Panel ZIndex attached property, which sets the drawing order of
        /// sprites on the canvas.
        /// </summary>
        public int GetZIndex(UserControl point)
        {
            return Panel.GetZIndex(point);
        }

        public void SetZIndex(UserControl point, int zIndex)
        {
            Panel.SetZIndex(point, zIndex);
        }

        /// <summary>
        /// Places the control's top-left corner at Zero plus DX·x + DY·y. With DX = (10, 0), DY =
        /// (0, 5), x = 2 and y = 3, an offset of (20, 15) is added to Zero's Left and Top. If Zero
        /// has no Left or Top set, Canvas returns NaN and so does the result.
        /// </summary>
        public void SetPixelPosition(UserControl point, double xMeter, double yMeter)
        {
            Vector dir = DX * xMeter + DY * yMeter;

            Canvas.SetLeft(point, dir.X + Canvas.GetLeft(Zero));
            Canvas.SetTop(point, dir.Y + Canvas.GetTop(Zero));
        }


        /// <summary>
        /// Inverse of the two-argument SetPixelPosition, and it returns field meters, not pixels.
        /// It solves X = a·DX.X + b·DY.X and Y = a·DX.Y + b·DY.Y by eliminating b, and indic is the
        /// resulting coefficient of a. Both DY.Y and indic must be nonzero. With DX = (10, 0), DY =
        /// (0, 5) and offset (20, 15), indic is 10, a = 20 / 10 = 2 and b = (15 − 0) / 5 = 3.
        /// </summary>
        public Vector GetPixelPosition(UserControl point)
        {
            Vector pos = new Vector(0, 0);

            double X = Canvas.GetLeft(point) - Canvas.GetLeft(Zero);
            double Y = Canvas.GetTop(point) - Canvas.GetTop(Zero);


            double indic = DX.X - DX.Y * DY.X / DY.Y;

            pos.X = (X - Y * DY.X / DY.Y) / indic;
            pos.Y = (Y - pos.X * DX.Y) / DY.Y;

            return pos;
        }

        /// <summary>
        /// Same sum as the three-argument SetPixelPosition, but the result is drawn 9 pixels
        /// higher.
        /// </summary>
        public void SetBallPixelPosition(UserControl point, double xMeter, double yMeter, double zMeter)
        {
            Vector b = DX * xMeter;
            Vector prj = DY * yMeter + DZ * zMeter;
            Vector dir = b + prj;

            Canvas.SetLeft(point, dir.X + Canvas.GetLeft(Zero));
            Canvas.SetTop(point, dir.Y + Canvas.GetTop(Zero) - 9);
        }


        /// <summary>
        /// Adds height to the flat placement, and DZ·z only shifts the point vertically. With DZ =
        /// (0, −3), z = 2 moves the point 6 pixels up.
        /// </summary>
        public void SetPixelPosition(UserControl point, double xMeter, double yMeter, double zMeter)
        {
            Vector a = DX * xMeter;
            Vector b = DY * yMeter;
            Vector c = DZ * zMeter;
            Vector dir = a + b + c;

            Canvas.SetLeft(point, dir.X + Canvas.GetLeft(Zero));
            Canvas.SetTop(point, dir.Y + Canvas.GetTop(Zero));
        }

        /// <summary>
        /// Moves the PosTester marker; the tester meter properties call this on every set.
        /// </summary>
        public void SetPixelPosition(double xMeter, double yMeter)
        {
            SetPixelPosition(PosTester, xMeter, yMeter);
        }
        #endregion

        #region Dependency event
        /// <summary>
        /// Forwards the new id to the view, whose setter starts the team fetch. The property is
        /// registered as ulong, so the unboxing cast matches its type.
        /// </summary>
        private static void OnIdTeamLocalChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            SpriteField sprite = o as SpriteField;
            if (sprite != null)
            {
                sprite.View.IdTeamLocal = (ulong)e.NewValue;
            }
        }
        #endregion

    }
}
