/*
 * View model for the Team page. OnShow copies the player's team and the last and next opponents
 * from Identifier, then subscribes so that later changes to the last opponent are picked up. Each
 * setter raises PropertyChanged only when the value differs.
 */
using System.ComponentModel;
using Client.Utils;

namespace Client.Pages.Team
{
    public class TeamView : Client.DataView.DataView
    {

        #region Member

        private ulong m_IdTeam;
        private bool m_IsNextMatch;
        private ulong m_IdTeamOpponent;
        /// <summary>
        /// Holds the next-match opponent; 0 makes IsNextMatch false.
        /// </summary>
        private ulong m_IdTeamOpponent2;

        #endregion Member

        #region ViewProperties

        public ulong IdTeam
        {
            get { return m_IdTeam; }
            set
            {
                if (m_IdTeam != value)
                {
                    m_IdTeam = value;
                    RaisePropertyChanged("IdTeam");
                }
            }
        }
        
        public bool IsNextMatch
        {
            get { return m_IsNextMatch; }
            set
            {
                if (m_IsNextMatch != value)
                {
                    m_IsNextMatch = value;
                    RaisePropertyChanged("IsNextMatch");
                }
            }
        }

        public ulong IdTeamOpponent
        {
            get { return m_IdTeamOpponent; }
            set
            {
                if (m_IdTeamOpponent != value && value >= 0)
                {
                    m_IdTeamOpponent = value;
                    RaisePropertyChanged("IdTeamOpponent");
                }
            }
        }

        public ulong IdTeamOpponent2
        {
            get { return m_IdTeamOpponent2; }
            set
            {
                if (m_IdTeamOpponent2 != value && value >= 0)
                {
                    m_IdTeamOpponent2 = value;
                    RaisePropertyChanged("IdTeamOpponent2");
                }
            }
        }

        #endregion ViewProperties
        /// <summary>
        /// Constructor
        /// </summary>
        public TeamView()
        {
            // Requests stay off until the page first shows this view.
            AreRequestActivated = false;
        }

		public void OnShow()
        {
            AreRequestActivated = true;

            IdTeam = Identifier.Instance.IdTeam;
            IdTeamOpponent = Identifier.Instance.IdTeamLastMatch;
            IdTeamOpponent2 = Identifier.Instance.IdTeamNextMatch;
            // Example: IdTeamNextMatch 0 gives IsNextMatch false; 42 gives true.
            IsNextMatch = IdTeamOpponent2 != 0;

            // Each OnShow adds the handler again, so after three showings a change runs it three
            // times; the setter's equality check stops the repeats from raising more
            // notifications.
            Identifier.Instance.PropertyChanged += new PropertyChangedEventHandler(Instance_PropertyChanged);
        }

        void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // Only the last-match opponent is tracked; changes to IdTeam or IdTeamNextMatch wait
            // for the next OnShow.
            switch ( e.PropertyName )
            {
                case "IdTeamLastMatch":
                    IdTeamOpponent = Identifier.Instance.IdTeamLastMatch;
                    break;
                default:
                    break;
            }
        }
    }
}
