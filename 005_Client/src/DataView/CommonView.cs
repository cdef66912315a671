/*
 * Holds the signed-in team's colours and full team record for binding. When Identifier holds a
 * nonzero team id, Init requests the team from TeamCommon; CallbackCompleteOneTeam then sets
 * PrimaryColor and SecondaryColor as colour strings. Init also requests the full team from
 * ServerData, and the result goes through OnFullTeamReceived into the FullTeam setter. If that
 * team has no helmet image but has both colours, the setter builds a 256 by 256 helmet by
 * recolouring a packaged image pixel by pixel, then raises the change notification. Static
 * HideOrShowOn overloads make one of two elements visible depending on whether a flag, count or
 * collection is non-empty.
 */
using System;
using Client.ImageNS;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Client.DataView
{
    using System.Reflection;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Imaging;
    using System.Windows.Resources;

    using Client.SpriteAnimation;
    using Client.Utils;

    using DataBaseLite.Handler;

    using Server.Sql.Object;

    public class CommonView : DataView
    {
        private static CommonView _instance;
        /// <summary>
        /// Created on first read and reused after that. The constructor is public, so instances
        /// made directly keep their own separate colour and team state.
        /// </summary>
        public static CommonView Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new CommonView();
                return _instance;
            }
        }

        public CommonView()
        {
        }

        /// <summary>
        /// Exactly one of the two elements ends up visible. The hidden one is Collapsed, so it
        /// takes no layout space.
        /// </summary>
        public static void HideOrShowOn(bool isFull, FrameworkElement showFull, FrameworkElement showEmpty)
        {
            if (isFull)
            {
                showFull.Visibility = Visibility.Visible;
                showEmpty.Visibility = Visibility.Collapsed;
            }
            else
            {
                showEmpty.Visibility = Visibility.Visible;
                showFull.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only a positive count counts as full; zero or a negative count shows showEmpty. For
        /// example, a count of 3 shows showFull.
        /// </summary>
        public static void HideOrShowOn(int count, FrameworkElement showFull, FrameworkElement showEmpty)
        {
            HideOrShowOn(count > 0, showFull, showEmpty);
        }

        /// <summary>
        /// The collection overloads read Count once, at call time, so later changes to the
        /// collection do not update visibility.
        /// </summary>
        public static void HideOrShowOn<T>(System.Collections.ObjectModel.ObservableCollection<T> array, FrameworkElement showFull, FrameworkElement showEmpty)
        {
            HideOrShowOn(array.Count, showFull, showEmpty);
        }

        public static void HideOrShowOn<T>(List<T> array, FrameworkElement showFull, FrameworkElement showEmpty)
        {
            HideOrShowOn(array.Count, showFull, showEmpty);
        }

        public static void HideOrShowOn<A, B>(Dictionary<A, B> dic, FrameworkElement showFull, FrameworkElement showEmpty)
        {
            HideOrShowOn(dic.Count, showFull, showEmpty);
        }

        /// <summary>
        /// Starts as black's string form, #FF000000 from Color.ToString. Each setter raises
        /// PropertyChanged with the property's own name so bindings refresh.
        /// </summary>
        private string _primaryColor = Colors.Black.ToString();
        public string PrimaryColor 
        {
            get
            {
                return _primaryColor;
            }
            set
            {
                _primaryColor = value;
                RaisePropertyChanged("PrimaryColor");
            }
        }

        private string _secondaryColor = Colors.Black.ToString();
        public string SecondaryColor 
        {
            get 
            {
                return _secondaryColor;
            }
            set
            {
                _secondaryColor = value;
                RaisePropertyChanged("SecondaryColor");
            }
        }

        /// <summary>
        /// Passed to ServerData.SelectFullTeam in Init. It routes the result through the FullTeam
        /// setter so that helmet generation and the notification both run.
        /// </summary>
        public void OnFullTeamReceived(FullTeam team)
        {
            FullTeam = team;
        }

        private FullTeam _FullTeam;

        public FullTeam FullTeam
        {
            get
            {
                return _FullTeam;
            }
            set
            {
                // A helmet is generated only when both colour fields are set. The image is stored
                // on the received SqlTeam object itself.
                _FullTeam = value;
                //Helmet vide on génère une nouvelle pour l'équipe
                if (_FullTeam.sqlTeam.Helmet == null
                    && _FullTeam.sqlTeam.ColorPrimary != null
                    && _FullTeam.sqlTeam.ColorSecondary != null)
                {
                    System.Windows.Media.Color color = ImageManager.GetColor(_FullTeam.sqlTeam.ColorPrimary);
                    System.Windows.Media.Color colorLine = ImageManager.GetColor(_FullTeam.sqlTeam.ColorSecondary);
                    using (System.IO.Stream bmpStream = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
                    {
                        Uri uri = new Uri("Client;component/Images/helmet.jpg", System.UriKind.Relative);
                        StreamResourceInfo infoB = Application.GetResourceStream(uri);
                        System.IO.Stream imageStream = infoB.Stream;
                        // The buffer holds four bytes per pixel: 256 * 256 * 4 = 262144 bytes.
                        int dimx = 256;
                        int dimy = 256;
                        int len = dimx * dimy * 4;
                        byte[] pixels = new byte[len];
                        imageStream.Seek(0, System.IO.SeekOrigin.Begin);
                        imageStream.Read(pixels, 0, len);
                        EditableImage img = new EditableImage(dimx, dimy);
                        for (int y = 0; y < dimy; y++)
                        {
                            for (int x = 0; x < dimx; x++)
                            {
                                // Byte offset of pixel (x, y) in the row-major buffer; for x = 1,
                                // y = 2 it is (2 * 256 + 1) * 4 = 2052. The four bytes are read as
                                // alpha, red, green and blue, in that order.
                                int i = (y * dimx + x) * 4;
                                System.Windows.Media.Color pixelColor = System.Windows.Media.Color.FromArgb(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]);
                                int red = 105;
                                int green = 135;
                                int blue = 225;
                                int alpha = 255;
                                bool adapt = false;
                                // Each pixel goes to ChangePixelColor with the fixed red, green,
                                // blue and alpha values, the team's primary and secondary colours,
                                // and adapt set to false. The returned colour is written into the
                                // new image.
                                System.Windows.Media.Color final = StaticSpritePlayer.Instance.ChangePixelColor(pixelColor, red, green, blue, alpha, color, colorLine, adapt);
                                img.SetPixel(x, y, final);
                            }
                        }
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad makes the bitmap read the whole stream during EndInit, so the
                        // image does not depend on that stream afterwards.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = img.GetStream();
                        image.EndInit();
                        _FullTeam.sqlTeam.Helmet = image;
                    }
                }

                // Raised whether or not a helmet was generated.
                RaisePropertyChanged("FullTeam");
            }
        }

        /// <summary>
        /// Does nothing when IdTeam is 0, so a call made before an id is set loads no team data.
        /// </summary>
        public void Init()
        {
            if (Identifier.Instance.IdTeam != 0)
            {
                TeamCommon.Instance.GetTeam(CallbackCompleteOneTeam, Identifier.Instance.IdTeam);
                ChampionshipCommon.Instance.Init();
                ServerData.Instance.SelectFullTeam(Identifier.Instance.IdTeam, OnFullTeamReceived);
            }
        }

        void SelectChampionshipCompleted(SqlChampionship championship)
        {

        }

        /// <summary>
        /// A null team leaves the current colours unchanged.
        /// </summary>
        public void CallbackCompleteOneTeam(SqlTeam team)
        {
            if (team != null)
            {
                PrimaryColor = ImageManager.GetColor(team.ColorPrimary).ToString();
                SecondaryColor = ImageManager.GetColor(team.ColorSecondary).ToString();
            }
        }

        /// <summary>
        /// Converts both packed colour values through ImageManager.GetColor and stores their string
        /// forms, raising one change notification for each.
        /// </summary>
        public void UpdateColors(uint primaryColor, uint secondaryColor)
        {

            PrimaryColor = ImageManager.GetColor(primaryColor).ToString();
            SecondaryColor = ImageManager.GetColor(secondaryColor).ToString();
        }
    }
}
