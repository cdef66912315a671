/*
 * Adds a Helmet image tinted with the team's colors. On first access with both colors set, it
 * reads raw 256x256 four-byte pixels from an image resource, recolors each pixel through
 * ChangePixelColor using the team's primary and secondary colors, and caches the resulting
 * BitmapImage.
 */
using System.Windows;
using Client.ImageNS;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Client.SpriteAnimation;
using Server.Sql.Object;
using System;
using System.Windows.Resources;
using System.IO;

namespace Client.Extended
{
    public class SqlTeamExtended : SqlTeam
    {
        private BitmapImage m_Helmet;
        public BitmapImage Helmet
        {
            get
            {
                // The result is cached after the first build. While either color is null, null is
                // returned and the build is tried again on the next access.
                if (m_Helmet == null )
                {
                    
                    if (ColorPrimary != null && ColorSecondary != null)
                    {
                        Color Primary;
                        Color Secondary;
                        Primary = Utils.ImageManager.GetColor(ColorPrimary.Value);
                        Secondary = Utils.ImageManager.GetColor(ColorSecondary.Value);

                        using (Stream resource = typeof(TeamCreation).Assembly.GetManifestResourceStream("Client.helmet.zip"))
						{
						

                        Uri uri = new Uri("/Client;component/Images/helmet.jpg", UriKind.Relative);
                        StreamResourceInfo streamInfo = Application.GetResourceStream(uri);
                        
                        Stream s = streamInfo.Stream;
                        
                        const int width = 256;
                        const int height = 256;
                        // Four bytes per pixel, so 256 * 256 * 4 = 262144 bytes are read.
                        const int totalBytes = width * height * 4;
                        var data = new byte[totalBytes];
                        // Rewinds so the read starts at byte 0 of the resource stream.
                        s.Seek(0, SeekOrigin.Begin);
                        s.Read(data, 0, totalBytes);
                        EditableImage jersey = new EditableImage(width, height);
                        // Modify Pixels
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                // Row-major indexing. For example, x=1, y=2 gives (2*256+1)*4 =
                                // 2052, and bytes 2052..2055 feed FromArgb as A, R, G, B.
                                int offset = (y * width + x) * 4;
                                Color pixel = Color.FromArgb(data[offset + 0], data[offset + 1], data[offset + 2], data[offset + 3]);
                                // Fixed key color components passed to ChangePixelColor together
                                // with the two team colors, with adapt set to false.
                                int keyR = 105;
                                int keyG = 135;
                                int keyB = 225;
                                int keyA = 255;
                                bool adapt = false;
                                pixel = StaticSpritePlayer.Instance.ChangePixelColor(pixel, keyR, keyG, keyB, keyA, Primary, Secondary, adapt ); 
                                jersey.SetPixel(x, y, pixel);
                            }
                        }

                        // Show Modified Image
                        m_Helmet = new BitmapImage();
                        m_Helmet.BeginInit();
                        m_Helmet.StreamSource = jersey.GetStream();
                        m_Helmet.EndInit();
						}

                    }
                    
                }

                return m_Helmet;
            }
        }
        

    }
}
