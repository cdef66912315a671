/*
 * Builds WPF bitmap images for player position silhouettes and numbered team logos, and caches
 * them. The images load from relative URIs under /Images. The constructor fills two dictionaries
 * once, and later lookups index them directly. A lazily created shared instance lets callers reuse
 * one set of images. Player position values are first folded into one of eight shape groups, and
 * that group's image is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Server.Sql;

namespace Client.Utils
{
    public class ImageProvider
    {
        /// <summary>
        /// Each value except Undefined names a shape group, and its name is also the image file
        /// name.
        /// </summary>
        public enum TypeImage
        {
            Undefined,
            CB_SS_FS,
            DE_DT,
            LB,
            P_Q,
            QB,
            RB_FB,
            T_G_C,
            WR_TE
        }

        /// <summary>
        /// Number of team logo files; logos are numbered from 1 up to this value.
        /// </summary>
        private const ulong _N_TEAM_LOGO = 139;

        private static ImageProvider _instance;
        
        private Dictionary<TypeImage, BitmapImage> _imageSourceDic;
        private Dictionary<ulong, BitmapImage> _imageDefaultTeamLogo;

        /// <summary>
        /// Creates the provider on first read and returns that same object afterward, so images
        /// load once when reached through this property.
        /// </summary>
        public static ImageProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ImageProvider();
                }

                return _instance;
            }
        }

        public ImageProvider()
        {
            var nameFile = ".png";
            var dir = "/Images/PlayerShape/";

            _imageSourceDic = new Dictionary<TypeImage, BitmapImage>();
            // Concatenating an enum value uses its member name, so this loads
            // "/Images/PlayerShape/CB_SS_FS.png".
            _imageSourceDic.Add(TypeImage.CB_SS_FS, new BitmapImage(new Uri(dir + TypeImage.CB_SS_FS + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.DE_DT, new BitmapImage(new Uri(dir + TypeImage.DE_DT + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.LB, new BitmapImage(new Uri(dir + TypeImage.LB + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.P_Q, new BitmapImage(new Uri(dir + TypeImage.P_Q + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.QB, new BitmapImage(new Uri(dir + TypeImage.QB + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.RB_FB, new BitmapImage(new Uri(dir + TypeImage.RB_FB + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.T_G_C, new BitmapImage(new Uri(dir + TypeImage.T_G_C + nameFile, UriKind.Relative)));
            _imageSourceDic.Add(TypeImage.WR_TE, new BitmapImage(new Uri(dir + TypeImage.WR_TE + nameFile, UriKind.Relative)));

            dir = "/Images/TeamLogo/";

            _imageDefaultTeamLogo = new Dictionary<ulong, BitmapImage>();
            // Starts at 1, so the keys are 1 through 139; for example id 7 maps to
            // "/Images/TeamLogo/7.png".
            for (ulong index = 1; index <= _N_TEAM_LOGO; ++index)
            {
                _imageDefaultTeamLogo.Add(index, new BitmapImage(new Uri(dir + index + nameFile, UriKind.Relative)));
            }
            
        }

        /// <summary>
        /// Direct indexer lookup: id 0 or any id above 139 throws KeyNotFoundException.
        /// </summary>
        public BitmapImage GetTeamLogo(ulong id)
        {
            return _imageDefaultTeamLogo[id];
        }

        /// <summary>
        /// Undefined has no entry, so passing it throws KeyNotFoundException.
        /// </summary>
        public BitmapImage GetImage(TypeImage typeImage)
        {
            return _imageSourceDic[typeImage];
        }


        /// <summary>
        /// Positions that share a silhouette map to one group; for example HB and FB both give
        /// RB_FB. A value with no case stays Undefined, so the lookup below throws.
        /// </summary>
        public BitmapImage GetImage(Player_Type idPlayerType)
        {
            var typeImage = TypeImage.Undefined;
            switch (idPlayerType)
            {
                case Player_Type.QB:
                    typeImage = TypeImage.QB;
                    break;
                case Player_Type.HB:
                case Player_Type.FB:
                    typeImage = TypeImage.RB_FB;
                    break;
                case Player_Type.WR:
                case Player_Type.TE:
                    typeImage = TypeImage.WR_TE;
                    break;
                case Player_Type.C:
                case Player_Type.G:
                case Player_Type.T:
                    typeImage = TypeImage.T_G_C;
                    break;
                case Player_Type.DT:
                case Player_Type.NT:
                case Player_Type.DE:
                    typeImage = TypeImage.DE_DT;
                    break;
                case Player_Type.OLB:
                case Player_Type.MLB:
                    typeImage = TypeImage.LB;
                    break;
                case Player_Type.CB:
                case Player_Type.SS:
                case Player_Type.FS:
                    typeImage = TypeImage.CB_SS_FS;
                    break;
                // Punter and kicker share the P_Q image.
                case Player_Type.P:
                case Player_Type.K:
                    typeImage = TypeImage.P_Q;
                    break;
                default:
                    break;
            }
            return this.GetImage(typeImage);
        }
    }
}
