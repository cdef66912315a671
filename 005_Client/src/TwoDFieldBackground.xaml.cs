/*
 * Draws a top-down replay of a match: a ball and two teams of player shapes placed on a canvas
 * whose pixel size maps a field measured in meters. UpdateWithGameReplay rebuilds the players from
 * a GameReplay. Animate then moves every player and the ball to the key frame at a given index,
 * converting meters through the static scale helpers. CenterScrollViewOnBall slides the scroll
 * viewer toward the ball's row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SLReplay;
using Client.DataView;

namespace Client
{
    public partial class TwoDFieldBackground : UserControl
    {
        /// <summary>
        /// The pixel and meter sizes give the scales: 500/48.8 ≈ 10.25 px per meter across the
        /// field and 903/109.7 ≈ 8.23 px per meter along it. They are public, static and mutable,
        /// so a change affects every instance and VisualTeam's player size.
        /// </summary>
        public static double FieldWidth = 500;
        public static double FieldHeight = 903;

        public static double FieldHeightInMeter = 109.7;
        public static double FieldWidthInMeter = 48.8;
        public static string RessourceKey = "animServer";

        public VisualTeam TeamA
        {
            get;
            private set;
        }
        public VisualTeam TeamB
        {
            get;
            private set;
        }
        public VisualBall Ball
        {
            get;
            private set;
        }
        public Canvas FieldCanvas
        {
            get
            {
                return _fieldCanvas;
            }
        }

        public ScrollViewer TwoDScrollViewer
        {
            get
            {
                return _topViewScroll;
            }
        }

        /// <summary>
        /// Looks up the storyboard under RessourceKey in LayoutRoot resources on each access; it is
        /// null when missing or of another type.
        /// </summary>
        public Storyboard GameStoryBoard
        {
            get
            {
                return LayoutRoot.Resources[RessourceKey] as Storyboard;
            }
        }

        public double StepInSeconds
        {
            get;
            set;
        }

        public TwoDFieldBackground()
        {
            InitializeComponent();
            Ball = new VisualBall();
            FieldCanvas.Children.Add(Ball);
            // Z-index 20 keeps the ball drawn above the player shapes that VisualTeam adds later.
            Ball.SetValue(Panel.ZIndexProperty, 20);
            // The brushes are set before any Init, so every player created later inherits red for
            // TeamA and blue for TeamB.
            TeamA = new VisualTeam() { BodyBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x00, 0x00)) };
            TeamB = new VisualTeam() { BodyBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0x00, 0x00, 0xFF)) };
        }


        #region Load and Release data
        public void UpdateWithGameReplay(GameReplay gReplay)
        {
            // Old players are removed first. TeamsReplay must hold at least two entries, with
            // index 0 feeding TeamA and index 1 feeding TeamB.
            TeamA.Release();
            TeamB.Release();
            TeamReplay teamA = gReplay.TeamsReplay[0];
            TeamReplay teamB = gReplay.TeamsReplay[1];
            TeamA.Init(teamA, FieldCanvas, "TeamA");
            TeamB.Init(teamB, FieldCanvas, "TeamB");
        }

        public void Release()
        {
            TeamA.Release();
            TeamB.Release();
        }
        #endregion

        #region Animation

        /// <summary>
        /// Adujust scroll position when ball moves
        /// </summary>
        public void CenterScrollViewOnBall()
        {
            double ballTop = Canvas.GetTop(Ball);
            double screenHeight = TwoDScrollViewer.ActualHeight;

            // This offset puts the ball at mid-viewport; for example, a ball at top 600 in a
            // viewer 400 high gives 400.
            double target = ballTop - (screenHeight / 2.0);
            //smoothly move to target
            double current = TwoDScrollViewer.VerticalOffset;
            double deltaTime = 1.0 / 30;
            double maxSpeed = 1;
            double maxAcceleration = 160.0;
            double damping = 0.5;
            // The value returned by ReplayView.ArriveBehavior, stepped at 1/30 s, is passed
            // straight to ScrollToVerticalOffset. A NaN result scrolls to the top.
            double speed = ReplayView.ArriveBehavior(target, current, deltaTime, maxSpeed, maxAcceleration, damping);
            if (double.IsNaN(speed))
                speed = 0;
            this.TwoDScrollViewer.ScrollToVerticalOffset(speed);
        }

        public void Animate(GameReplay play, int iFrameIndex)
        {
            AnimateTeams(play, iFrameIndex);
            AnimateBall(play.BallReplay, iFrameIndex);
        }

        public void AnimateTeams(GameReplay play, int iFrameIndex)
        {
            TeamReplay teamA = play.TeamsReplay[0];
            TeamReplay teamB = play.TeamsReplay[1];

            AnimateTeam(teamA, TeamA, iFrameIndex);
            AnimateTeam(teamB, TeamB, iFrameIndex);
        }

        private void AnimateTeam(TeamReplay tReplay, VisualTeam team, int frameIndex)
        {
            foreach (PlayerReplay p in tReplay.PlayersReplay.Values)
            {
                foreach (int id in team.Content.Keys)
                {
                    // Players are matched by id between the visual team and the replay, so every
                    // id created in Init must still exist here. frameIndex must also fall within
                    // each player's key frames.
                    PlayerKeyFrame pos = tReplay.PlayersReplay[id].KeyFrames[frameIndex];
                    Canvas.SetLeft(team.Content[id], XMeterToPixel(pos.X));
                    Canvas.SetTop(team.Content[id], YMeterToPixel(pos.Y));
                }
            }
        }

        private void AnimateBall(BallReplay bReplay, int iFrameIndex)
        {
            // Past the last ball key frame, the ball keeps its previous position.
            if (iFrameIndex < bReplay.KeyFrames.Count)
            {
                BallKeyFrame pos = bReplay.KeyFrames[iFrameIndex];
                Canvas.SetLeft(Ball, XMeterToPixel(pos.X));
                Canvas.SetTop(Ball, YMeterToPixel(pos.Y));
            }
        }

        #endregion

        public static double MeterToPixelX(double posInMeter)
        {
            double posInPixel = posInMeter * (FieldWidth / FieldWidthInMeter);
            return posInPixel;
        }

        public static double MeterToPixelY(double posInMeter)
        {
            double posInPixel = posInMeter * (FieldHeight / FieldHeightInMeter);
            return posInPixel;
        }

        /// <summary>
        /// The origin is at the field centre: x = 0 m gives 250 px and x = 24.4 m gives 500 px.
        /// </summary>
        public static double XMeterToPixel(double posInMeter)
        {
            return MeterToPixelX(posInMeter) + 0.5 * FieldWidth;
        }

        /// <summary>
        /// Y is inverted so positive meters go up the screen: y = 0 gives 451.5 px and y = 54.85 m
        /// gives 0.
        /// </summary>
        public static double YMeterToPixel(double posInMeter)
        {
            return -MeterToPixelY(posInMeter) + 0.5 * FieldHeight;
        }
    }
}
