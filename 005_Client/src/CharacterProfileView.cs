/*
 * Holds the profile header of one manager for data binding: names, team name, summary strings for
 * team, city, league, world and last connection, the manager and team images, and the two team
 * colors. Init fills everything from a SqlFullManager and must run first, because TeamName and the
 * last-connection getters read Manager directly. The summary strings are bound by property name to
 * Manager or to this object, so later changes to those properties show up in them. Connection
 * times are shifted from server time to client time before display.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Client.DataView;
using Client.Utils;
using Server.Sql;
using Server.Sql.Object;
using System.Drawing;
using Server.Sql.Join;

namespace Client
{
    public class CharacterProfileView : DataView.DataView
    {
        /// <summary>
        /// Starts as the shared ToolTipView instance; the setter replaces it without raising a
        /// change notification.
        /// </summary>
        private ToolTipView _toolTipView = ToolTipView.Instance;
        public ToolTipView ToolTipView { get { return _toolTipView; } set { _toolTipView = value; } }

        private Server.Sql.Join.SqlFullManager _Manager;
        public Server.Sql.Join.SqlFullManager Manager { get { return _Manager; } set { _Manager = value; RaisePropertyChanged("Manager"); } }

        private string _upManagerName;
        /// <summary>
        /// The setter calls ToUpper on the value, so a null name throws here.
        /// </summary>
        public string UpManagerName { get { if (_upManagerName == null) return null; return _upManagerName; } set { _upManagerName = value.ToUpper(); RaisePropertyChanged("UpManagerName"); } }
        private string _managerName;
        /// <summary>
        /// Also sets UpManagerName, keeping the upper-case copy in step with the name.
        /// </summary>
        public string ManagerName { get { return _managerName; } set { _managerName = value; RaisePropertyChanged("ManagerName"); UpManagerName = value; } }
        /// <summary>
        /// Reads and writes through to Manager, and also notifies ResumeTeam because that string is
        /// built from the team name.
        /// </summary>
        public string TeamName { get { return Manager.TeamName; } set { Manager.TeamName = value; RaisePropertyChanged("TeamName"); RaisePropertyChanged("ResumeTeam"); } }

        private LocalizedFormatedString _resumeTeam;
        public LocalizedFormatedString ResumeTeam { get { return _resumeTeam; } set { _resumeTeam = value; RaisePropertyChanged("ResumeTeam"); } }

        private LocalizedFormatedString _resumeCity;
        public LocalizedFormatedString ResumeCity { get { return _resumeCity; } set { _resumeCity = value; RaisePropertyChanged("ResumeCity"); } }

        public LocalizedString TypeLeague { get; set; }

        private LocalizedFormatedString _resumeLeague;
        public LocalizedFormatedString ResumeLeague { get { return _resumeLeague; } set { _resumeLeague = value; RaisePropertyChanged("ResumeLeague"); } }

        private LocalizedFormatedString _resumeWorld;
        public LocalizedFormatedString ResumeWorld { get { return _resumeWorld; } set { _resumeWorld = value; RaisePropertyChanged("ResumeWorld"); } }

        private LocalizedFormatedString _lastConnection;
        public LocalizedFormatedString LastConnection { get { return _lastConnection; } set { _lastConnection = value; RaisePropertyChanged("LastConnection"); } }

        private DateTime ComputeLocalDate(DateTime dateServer)
        {
            // The offset is client clock minus server clock; for example client 14:00 and server
            // 12:00 give +2 h, so a server time of 09:30 becomes 11:30, and TotalHours keeps
            // fractional offsets such as half hours.
            TimeSpan a = Identifier.Instance.ClientTime - Identifier.Instance.ServerTime;
            DateTime d = dateServer.AddHours(a.TotalHours);
            return d;
        }

        public string LastConnectionDate
        {
            get
            {
                // DateConnection is nullable and read with .Value, so the record must have a
                // connection date whenever this is bound.
                return ComputeLocalDate(((SqlManager)Manager).DateConnection.Value).ToShortDateString();
            }
        }
        public string LastConnectionTime
        {
            get
            {
                return ComputeLocalDate(((SqlManager)Manager).DateConnection.Value).ToShortTimeString();
            }
        }

        private ImageSource _managerImage;
        public ImageSource ManagerImage
        {
            get { return _managerImage; }
            set
            {
                _managerImage = value;
                RaisePropertyChanged("ManagerImage");
            }
        }

        private ImageSource _teamImage;
        public ImageSource TeamImage
        {
            get { return _teamImage; }
            set { _teamImage = value; RaisePropertyChanged("TeamImage"); }
        }

        private string _primaryColor;
        private string _secondaryColor;
        public string PrimaryColor { get { return _primaryColor; } set { _primaryColor = value; RaisePropertyChanged("PrimaryColor"); } }
        public string SecondaryColor { get { return _secondaryColor; } set { _secondaryColor = value; RaisePropertyChanged("SecondaryColor"); } }

        public void Init(Server.Sql.Join.SqlFullManager sqlFullManager)
        {
            // Manager must be set before the summary strings below, which take it as their binding
            // source.
            this.Manager = sqlFullManager;
            UpManagerName = ((SqlManager)sqlFullManager).Name;
            ManagerName = ((SqlManager)sqlFullManager).Name;

            Server.Sql.TypeLeague? tl = sqlFullManager.TypeLeague;
            // The league enum's name serves as the localization key for the league text.
            TypeLeague = new LocalizedString(tl.ToString());
            ResumeTeam = new LocalizedFormatedString("RESUME_TEAM", "$TEAM_NAME", Manager, "TeamName");
            ResumeCity = new LocalizedFormatedString("RESUME_CITY", "$CITY_NAME", Manager, "City");
            // Binds to this object's TypeLeague property rather than to Manager, so the localized
            // league name is shown.
            ResumeLeague = new LocalizedFormatedString("RESUME_LEAGUE", "$LEAGUE_NAME", this, "TypeLeague");
            ResumeWorld = new LocalizedFormatedString("RESUME_WORLD", "$WORLD_NAME", Manager, "WorldName");
            // The two arrays pair by index: $DATE is filled from LastConnectionDate and $HOUR from
            // LastConnectionTime.
            string[] oldValue = { "$DATE", "$HOUR" };
            string[] newValue = { "LastConnectionDate", "LastConnectionTime" };
            LastConnection = new LocalizedFormatedString("RESUME_LAST_CONNECTION", oldValue, this, newValue);

            // One ImageManager is reused; its Buffer is replaced before the team image is read.
            ImageManager im = new ImageManager();
            im.Buffer = sqlFullManager.ImageData;
            ManagerImage = im.GetImageSource();

            // A team image id above 1 uses the uploaded team image data; ids of 0 or 1 fall back
            // to the default logo chosen by IdImageTeamDefault.
            if (sqlFullManager.IdImageTeam > 1)
            {
                im.Buffer = sqlFullManager.TeamImageData;
                TeamImage = im.GetImageSource();
            }
            else
            {
                TeamImage = ImageProvider.Instance.GetTeamLogo(sqlFullManager.IdImageTeamDefault);
            }

            // On a little-endian machine byte 0 is the lowest, so the value is read as 0xAARRGGBB;
            // for example 0xFF336699 gives alpha FF, red 33, green 66, blue 99 and the string
            // "#FF336699".
            byte[] colorBytes = System.BitConverter.GetBytes(sqlFullManager.PrimaryColor);
            PrimaryColor = System.Windows.Media.Color.FromArgb(colorBytes[3], colorBytes[2], colorBytes[1], colorBytes[0]).ToString();
            colorBytes = System.BitConverter.GetBytes(sqlFullManager.SecondaryColor);
            SecondaryColor = System.Windows.Media.Color.FromArgb(colorBytes[3], colorBytes[2], colorBytes[1], colorBytes[0]).ToString();
        }
    }
}
