/*
 * Keeps one VisualPlayer per replay player id on a shared canvas, all painted with the team's
 * brush. Init creates the shapes and adds them to the canvas. Release removes them from the last
 * canvas passed to Init and empties the map.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SLReplay;

namespace Client
{
    public class VisualTeam
    {
        private Canvas _field;
        private Brush _bodyBrush;
        public Dictionary<int, VisualPlayer> Content
        {
            get;
            private set;
        }

        public Brush BodyBrush
        {
            get
            {
                return _bodyBrush;
            }
            set
            {
                _bodyBrush = value;
                // Setting the brush repaints existing players, and players made later by Init copy
                // it too.
                foreach (VisualPlayer p in Content.Values)
                {
                    p.BodyBrush = value;
                }
            }
        }

        public VisualTeam()
        {
            Content = new Dictionary<int, VisualPlayer>();
        }

        public void Release()
        {
            if (_field != null)
            {
                foreach (VisualPlayer p in Content.Values)
                {
                    _field.Children.Remove(p);
                }
            }
            Content.Clear();
        }

        /// <summary>
        /// Call Release before a second Init, because Dictionary.Add throws on an id already in
        /// Content.
        /// </summary>
        public void Init(TeamReplay tReplay, Canvas Field, string teamName)
        {
            _field = Field;
            if (tReplay != null)
            {
                foreach (int id in tReplay.PlayersReplay.Keys)
                {
                    // The diameter uses the along-field scale: 0.9144 m × 903/109.7 ≈ 7.5 px.
                    // Names look like "TeamA_7".
                    VisualPlayer vp = new VisualPlayer()
                    {
                        BodyBrush = this.BodyBrush,
                        Name = teamName + "_" + id.ToString(),
                        BodyDiameter = TwoDFieldBackground.MeterToPixelY(0.9144)
                    };
                    Content.Add(id, vp);
                    Field.Children.Add(vp);
                }
            }
        }
    }
}
