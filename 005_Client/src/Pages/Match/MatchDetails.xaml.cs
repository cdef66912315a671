/*
 * Shows the statistics of one match and lets the user open its replay. A SqlStatMatch set on the
 * page's dependency property is copied into MatchDetailsView.SelectedMatch, the resource object
 * the XAML binds to. When replay is enabled, a see-match event moves to the replay page and
 * carries that same match along.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Server.Sql.Object;
using Client.DataView;

namespace Client.Pages.Match
{
    /// <summary>
    /// Bindable state for the page. Each setter raises a change notification even when the new
    /// value equals the old one.
    /// </summary>
    public class MatchDetailsView : DataView.DataView
    {
        SqlStatMatch          _SelectedMatch;
        bool                  _IsReplayEnabled;

        public SqlStatMatch SelectedMatch
        {
            get
            {
                return _SelectedMatch;
            }
            set
            {
                _SelectedMatch = value;
                RaisePropertyChanged("SelectedMatch");
            }
        }

        public bool IsReplayEnabled
        {
            get
            {
                return _IsReplayEnabled;
            }
            set
            {
                _IsReplayEnabled = value;
                RaisePropertyChanged("IsReplayEnabled");
            }
        }
    }

    /// <summary>
    /// Interaction logic for MatchDetails.xaml
    /// </summary>
    public partial class MatchDetails : ReplayAccessPage
    {

        public MatchDetailsView View
        {
            get
            {
                return Resources["MatchDetailsViewDS"] as MatchDetailsView;
            }
        }

        static public readonly DependencyProperty SqlStatMatchProperty =
            DependencyProperty.Register("SqlStatMatch", typeof(SqlStatMatch), typeof(MatchDetails), new PropertyMetadata(null, OnSqlStatMatchChanged));

        public SqlStatMatch SqlStatMatch
        {
            get { return (SqlStatMatch)GetValue(SqlStatMatchProperty); }
            set { SetValue(SqlStatMatchProperty, value); }
        }
        /// <summary>
        /// Runs on every value change of the dependency property, including a change to null, which
        /// is passed on to the view as it is.
        /// </summary>
        private static void OnSqlStatMatchChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MatchDetails matchDetail = o as MatchDetails;
            if (matchDetail != null)
            {
                matchDetail.View.SelectedMatch = (SqlStatMatch)e.NewValue;
            }
          
        }

        public MatchDetails():base()
        {
            InitializeComponent();
            this.SetValue(LocalizationLib.LocalizedControl.ControlContentProperty, this.Content);
        }

        public override void Show()
        {
            base.Show();
        }

        /// <summary>
        /// The request is ignored while IsReplayEnabled is false. The check uses the inherited
        /// IsReplayEnabled member, not View.IsReplayEnabled.
        /// </summary>
        private void OnSeeMatch(object sender, EventArgs e)
        {
            if (IsReplayEnabled)
            {
                SeeMatch();
            }
        }

        /// <summary>
        /// Calls the base first, then moves to the replay page with Transition1 and sets its
        /// Replay.SqlStatMatchProperty to View.SelectedMatch. A null selection therefore reaches
        /// the replay page as null.
        /// </summary>
        public override void SeeMatch()
        {
            base.SeeMatch();

            DoTransition(TransitionType.Transition1, Replay.SqlStatMatchProperty, View.SelectedMatch);
        }
    }
}
