/*
 * Reads resources embedded in this assembly, either as UTF-8 text or as an ImageSourceRT built
 * from an icon stream with a width and height.
 */
using System.Windows;
using System.IO;
using System.Windows.Controls;

namespace System.Windows.Controls
{
    public class ResourceManager
    {
        public static string LoadText(string InResPath)
        {
            Stream TextStream = typeof(ResourceManager).Assembly.GetManifestResourceStream(InResPath);

            // The buffer is sized to the whole stream.
            byte[] Includedtext = new byte[TextStream.Length];
            TextStream.Read(Includedtext, 0, Includedtext.Length);

            return System.Text.Encoding.UTF8.GetString(Includedtext, 0, Includedtext.Length);
        }

        public static ImageSourceRT LoadImage(string InResPath, int InWidth, int InHeight)
        {
            // The name gets a prefix, so "Bold.png" looks up "RichTextEditWPF.Icons.Bold.png".
            return new ImageSourceRT(typeof(ResourceManager).Assembly.GetManifestResourceStream("RichTextEditWPF.Icons." + InResPath), InWidth,InHeight);

        }
    }
}
