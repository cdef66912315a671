/*
 * Backs a team header display. Once a team id is set, it asks the server for the full team record
 * and for that team's aggregated statistics in the current season, and exposes them as bindable
 * properties along with stadium, last game and season-victory labels. Setting IdTeam calls
 * GetContent, but requests are only sent after OnShow has turned them on; an id of zero clears
 * both the team and its statistics. Server answers come back through callbacks. OnFullTeamReceived
 * assigns FullTeam, whose setter builds a recoloured helmet image when the team has none.
 * OnStatAgrTeamReceived assigns StatAgrTeam, whose setter refreshes the victory labels; when no
 * statistics exist, the basic team record is fetched and a stub statistics object is built from
 * it.
 */
using System.Linq;
using DataBaseLite.Handler;
using Server.Sql.Object;
using Server.Sql.Filter;
using System.ComponentModel;
using Client.Utils;
using System;
using System.IO;

namespace Client
{
    public class TeamHeaderView : DataView.DataView
    {
        #region Fields and Properties

        ulong m_IdTeam;
        public  ulong IdTeam
        {
            get
            { return m_IdTeam; }
            set
            {
                // Only a real change notifies and refetches, so assigning the same id again sends
                // no duplicate server requests.
                if (m_IdTeam != value)
                {
                    m_IdTeam = value;
                    this.RaisePropertyChanged("IdTeam");
                    // Before OnShow this sends no requests. It only clears the team and statistics
                    // when the new id is zero.
                    GetContent();
                } 
            }
        }

        FullTeam _FullTeam;
        public FullTeam FullTeam
        {
            get { return _FullTeam; }
            set
            {
                _FullTeam = value;


                // A helmet is generated only for a non-null team that has no helmet yet and has
                // both colours set. Once assigned, later sets of the same team object skip the
                // pixel work.
                if (_FullTeam != null &&  _FullTeam.sqlTeam.Helmet == null)
                {
                    if (_FullTeam.sqlTeam.ColorPrimary != null && _FullTeam.sqlTeam.ColorSecondary != null)
                    {
                        System.Windows.Media.Color primaryColor = Utils.ImageManager.GetColor(_FullTeam.sqlTeam.ColorPrimary);
                        System.Windows.Media.Color secondaryColor = Utils.ImageManager.GetColor(_FullTeam.sqlTeam.ColorSecondary);


                        System.Windows.Media.Imaging.BitmapImage bmpImage = new System.Windows.Media.Imaging.BitmapImage();

                        var resourceAssembly = typeof(TeamCreation).Assembly;
                        using (var imgStream = resourceAssembly.GetManifestResourceStream("Client.helmet.zip"))
                        {
                            // The pixels come from this application pack resource, not from the
                            // manifest stream opened above.
                            var packUri = new Uri("Client;component/Images/helmet.jpg", UriKind.Relative);
                            var resourceInfo = System.Windows.Application.GetResourceStream(packUri);

                            Stream myFileStream = resourceInfo.Stream;
                            int width = 256;
                            int height = 256;
                            // 256 × 256 pixels at 4 bytes each gives 262,144 bytes, one byte per
                            // channel.
                            int bufferSize = width * height * 4;

                            byte[] byteArray = new byte[bufferSize];
                            myFileStream.Seek(0, SeekOrigin.Begin);
                            myFileStream.Read(byteArray, 0, bufferSize);


                            Client.ImageNS.EditableImage img = new Client.ImageNS.EditableImage(width, height);

                            for (int i = 0; i < height; i++)
                            {
                                for (int j = 0; j < width; j++)
                                {
                                    // For example, row i = 1 and column j = 2 give ind = (256 + 2)
                                    // × 4 = 1032, so bytes 1032 to 1035 are read as alpha, red,
                                    // green and blue in FromArgb order.
                                    int ind = (i * width + j) * 4;// we re suppose there is ARGB in the array.
                                    System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(byteArray[ind], byteArray[ind + 1], byteArray[ind + 2], byteArray[ind + 3]);

                                    int keyR = 105;
                                    int keyG = 135;
                                    int keyB = 225;
                                    int keyA = 255;

                                    bool adapt = false;
                                    // Each pixel is passed through ChangePixelColor with the fixed
                                    // key values and the team's two colours. The result is written
                                    // back at the same place, and SetPixel takes the column first,
                                    // then the row.
                                    System.Windows.Media.Color newColor = Client.SpriteAnimation.StaticSpritePlayer.Instance.ChangePixelColor(color, keyR, keyG, keyB, keyA, primaryColor, secondaryColor, adapt);
                                    img.SetPixel(j, i, newColor);
                                }
                            }

                            bmpImage.BeginInit();
                            // OnLoad makes the bitmap read all of its data during EndInit, so it
                            // does not need the stream afterwards.
                            bmpImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                            bmpImage.StreamSource = img.GetStream();
                            bmpImage.EndInit();

                            _FullTeam.sqlTeam.Helmet = bmpImage;
                        }
                    }
                }
                // The notification is raised on every assignment, including null, whether or not a
                // helmet was built.
                this.RaisePropertyChanged("FullTeam");
            }
        }
        SqlStatAgrTeam m_StatAgrTeam;
        public SqlStatAgrTeam StatAgrTeam
        {
            get
            { return m_StatAgrTeam; }
            set
            {
                if (m_StatAgrTeam != value)
                {
                    m_StatAgrTeam = value;
                    // ManageLabels runs before the notifications, so the victory strings and
                    // SeasonWinLabel are already updated when bindings read the new statistics.
                    ManageLabels();
                    this.RaisePropertyChanged("StatAgrTeam");
                    this.RaisePropertyChanged("StatAgrTeam");
                    this.RaisePropertyChanged("OffStats");
                    this.RaisePropertyChanged("DefStats");
                }
            }
        }

        string _BowlVictory;
        public string BowlVictory
        {
            get
            {
                return _BowlVictory;
            }
            set
            {
                _BowlVictory = value;
                this.RaisePropertyChanged("BowlVictory");
            }
        }
        string _ConfVictory;
        public string ConfVictory
        {
            get
            {
                return _ConfVictory;
            }
            set
            {
                _ConfVictory = value;
                this.RaisePropertyChanged("ConfVictory");
            }
        }
        string _DivVictory;
        public string DivVictory
        {
            get
            {
                return _DivVictory;
            }
            set
            {
                _DivVictory= value;
                this.RaisePropertyChanged("DivVictory");
            }
        }

        string _PlayOffVictory;
        public string PlayOffVictory
        {
            get
            {
                return _PlayOffVictory;
            }
            set
            {
                _PlayOffVictory = value;
                this.RaisePropertyChanged("PlayOffVictory");
            }
        }

        LocalizedFormatedString _SeasonWinLabelFormated;
        /// <summary>
        /// This label has no setter. With no statistics it returns null, with championship info it
        /// returns the formatted victories string, and otherwise it returns the waiting message.
        /// ManageLabels raises its change notification.
        /// </summary>
        public LocalizedString SeasonWinLabel
        {            
            get
            {
                if (StatAgrTeam == null)
                    return null;

                // if enough data is available show the result of the season

                if (StatAgrTeam.AreChampionShipInfoAvailable == true)
                    return _SeasonWinLabelFormated;

                // else show this message
                return _SeasonWinLabel;
            }
        }

        /// <summary>
        /// Assigning null puts back a NONE placeholder, so bindings never receive a null stadium.
        /// </summary>
        LocalizedString _stadium = new LocalizedString("NONE", false);
        public LocalizedString Stadium
        {            
            get
            {
                return _stadium;
            }
            set
            {
                if (value == null)
                    _stadium = new LocalizedString("NONE", false);
                else
                    _stadium = value;
                
                this.RaisePropertyChanged("Stadium");
            }
        }

        /// <summary>
        /// Assigning null puts back the NO_MATCH_YET placeholder. OnSelectTeamReceived uses this to
        /// reset the last game.
        /// </summary>
        LocalizedString _lastGame = new LocalizedString("NO_MATCH_YET", false);
        public LocalizedString LastGame
        {
            get
            {
                return _lastGame;
            }
            set
            {
                if (value == null)
                    _lastGame = new LocalizedString("NO_MATCH_YET", false);
                else
                    _lastGame =  value;

                this.RaisePropertyChanged("LastGame");
            }
        }
        
        #endregion

        #region Methods

        // -------------------------------------------------------------------------- Constructor

        public TeamHeaderView()
        {
            // Requests stay off until OnShow, so setting IdTeam during setup only stores the id.
            AreRequestActivated = false;

            // In a designer, sample statistics are assigned so the layout shows filled-in fields
            // without a server.
            if (DesignerProperties.GetIsInDesignMode(new System.Windows.DependencyObject()))
            {
                StatAgrTeam = new SqlStatAgrTeam()
                {
                    TeamProfile = "Charlottesville Irish",
                    VictoryDefeatNeutral = "0-0-0",
                    Stadium = "IrishField",
                    LastGame = "(V) 29 - 7 VS Rockford Lumbermen",
                    RawOffStat = "30|384.7|258.95|125.75|4.5|3|3|1",
                    RawOffRank = "17|54|34|77|25|13|24|1",
                    RawDefStat = "11.5|290|184.1|105.9|2|1|2|1",
                    RawDefRank = "13|14|18|27|17|36|69|1",
                    RawSeasonWin = "1|2|3|4",
                };
            }
            // The placeholders $B, $C, $D and $P are paired in order with the BowlVictory,
            // ConfVictory, DivVictory and PlayOffVictory properties of this object.
            _SeasonWinLabelFormated = new LocalizedFormatedString("BOWL_CONF_DIV_PLAYOFF",
                                                           new string [] {"$B", "$C", "$D", "$P"},
                                                           this,
                                                           "BowlVictory", "ConfVictory", "DivVictory", "PlayOffVictory");
            
            _SeasonWinLabel = new LocalizedString("WAITING_END_OF_CHAMPIONSHIP_DAY", false);
        }

        // --------------------------------------------------------------------------- ManageLabels
        public void ManageLabels()
        {
            // The first four SeasonWin entries map in order to bowl, conference, division and
            // playoff victories. With no statistics, or no championship info, all four are reset
            // to "0".
            if (StatAgrTeam != null && StatAgrTeam.AreChampionShipInfoAvailable == true)
            {
                BowlVictory = StatAgrTeam.SeasonWin[0];
                ConfVictory = StatAgrTeam.SeasonWin[1];
                DivVictory = StatAgrTeam.SeasonWin[2];
                PlayOffVictory = StatAgrTeam.SeasonWin[3];
            }
            else
            {
                BowlVictory = "0";
                ConfVictory = "0";
                DivVictory = "0";
                PlayOffVictory = "0";
            }

            // SeasonWinLabel has no setter, so its change is announced here once the four victory
            // strings are set.
            this.RaisePropertyChanged("SeasonWinLabel");
        }

        // ------------------------------------------------------------------------------- Buildview

        public void Init() 
        {
        }

        public void OnShow()
        {
            // Requests are switched on first, so GetContent can fetch data for an id that was
            // assigned earlier.
            AreRequestActivated = true;
            GetContent();
        }

        private void GetContent()
        {
            // Both requests use the same id. The statistics filter also limits results to the
            // current season held by Identifier.
            if (AreRequestActivated && IdTeam != 0)
            {
                Utils.ServerData.Instance.SelectFullTeam(IdTeam, OnFullTeamReceived);
                Utils.ServerData.Instance.SelectStatAgrTeam(new SqlFilterStatAgrTeam() { IdTeam = IdTeam, Season = (uint)Utils.Identifier.Instance.Season }, OnStatAgrTeamReceived);
            }

            // A zero id clears the displayed team even while requests are off.
            if (IdTeam == 0)
            {
                FullTeam = null;
                StatAgrTeam = null;
            }
        }

        LocalizedString _SeasonWinLabel;
        public void OnFullTeamReceived(FullTeam team)
        {
            FullTeam = team;
        }

        public void OnStatAgrTeamReceived(SqlDictionaryStatAgrTeam statAgrTeamDic)
        {
            // When several entries come back, the last value in the dictionary is used. Stadium
            // and LastGame are wrapped with the true flag, while the placeholders use false.
            if (statAgrTeamDic.Data.Count > 0)
            {
                StatAgrTeam = statAgrTeamDic.Data.Values.Last();
                Stadium = new LocalizedString(StatAgrTeam.Stadium, true);
                LastGame = new LocalizedString(StatAgrTeam.LastGame, true);
            }
            else
            {
                // With no statistics for this season, the basic team record is requested instead.
                DataView.TeamCommon.Instance.GetTeam(OnSelectTeamReceived, IdTeam);
            }
        }

        public void OnSelectTeamReceived(SqlTeam team)
        {
            // Builds stub statistics with a "0-0-0" record and a profile made of the city and name
            // joined by one space. LastGame is then set to null, which resets it to the
            // NO_MATCH_YET placeholder.
            StatAgrTeam = new SqlStatAgrTeam() { Stadium = team.StadiumName, TeamProfile = team.City + " " + team.Name, VictoryDefeatNeutral = "0-0-0" };
            Stadium = new LocalizedString(StatAgrTeam.Stadium, true);
            LastGame = null;
        }

        #endregion

    }
}
