// Stand-in for the outside FaceGen renderer FgGenerate.exe (not the real tool): it reads the Args
// and ArgsList files PictureBatch writes and, for each face, writes a plain square JPEG of the
// asked width, its colour taken from the face's .fg text, and the .fg file with its hair index.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

static class FgGenerate
{
    static int Main(string[] args)
    {
        // Args: control file, fgs folder, width, details folder, then the model lists.
        int width = int.Parse(File.ReadAllLines(FgPaths.ArgFile(args[0]))[2]);
        // ArgsList: face count, hair pair count, the pairs, then per face .fg path, image path, hair index.
        string[] list = File.ReadAllLines(FgPaths.ArgFile(args[1]));
        int faces = int.Parse(list[0]);
        int line = 2 + 2 * int.Parse(list[1]);
        for (int f = 0; f < faces; f++, line += 3)
        {
            string fg = FgPaths.Local(list[line]), image = FgPaths.Local(list[line + 1]);
            Directory.CreateDirectory(Path.GetDirectoryName(fg));
            string[] entries = File.Exists(fg) ? File.ReadAllLines(fg).Where(e => !e.StartsWith("hair ")).ToArray() : new string[0];
            entries = entries.Concat(new[] { "hair " + list[line + 2] }).ToArray();
            File.WriteAllLines(fg, entries);

            int hash = string.Join("\n", entries).Aggregate(17, (h, c) => h * 31 + c);
            using (Bitmap picture = new Bitmap(width, width))
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.FromArgb(255, hash & 0xFF, (hash >> 8) & 0xFF, (hash >> 16) & 0xFF));
                picture.Save(image, ImageFormat.Jpeg);
            }
        }
        return 0;
    }
}
