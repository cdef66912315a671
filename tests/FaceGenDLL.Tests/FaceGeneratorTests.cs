/*
 * Builds a throw-away FaceGen folder holding the two tool executables and ten base models, then
 * calls FaceGenerator to generate faces and read them back per id. GenerateFaces must be called
 * before GetFaces for the same folder and ids. GetFaces returns each face's picture and fg data
 * and removes the files it reads, so a second read of the same ids comes back empty. The culture
 * test checks that the controls are still written when the folder path has spaces and the machine
 * uses a comma as decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using FaceGenDLL;
using Xunit;

public class FaceGeneratorTests
{
    // A FaceGen folder as the program lays it out: the two tools (here the stand-ins from stubs/)
    // and the base faces new players start from.
    static string MakeFaceGenFolder(string name = "FaceGen")
    {
        // A Guid in "N" format gives each call its own folder under the temp directory, so tests
        // never share files; the name prefix can put spaces in the path.
        string dir = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "BaseModels"));
        // The two tool executables are copied from the test output directory into the folder.
        foreach (string tool in new[] { "FgGenerate.exe", "FgControls.exe" })
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tool), Path.Combine(dir, tool));
        // Writes ten base models, White01 to White05 and Black01 to Black05, each holding one line
        // such as "base White1".
        foreach (string skin in new[] { "White", "Black" })
            for (int i = 1; i <= 5; i++)
                File.WriteAllText(Path.Combine(dir, "BaseModels", skin + "0" + i + ".fg"), "base " + skin + i + "\n");
        return dir;
    }

    [Fact]
    public void GenerateFaces_then_GetFaces_reads_back_a_picture_and_fg_per_id()
    {
        string dir = MakeFaceGenFolder();
        FaceGenerator.GenerateFaces(dir, new List<int> { 11, 12 });

        List<FaceGeneratorOutput> faces = FaceGenerator.GetFaces(dir, new List<int> { 11, 12 });

        Assert.Equal(new ulong[] { 11, 12 }, faces.ConvertAll(f => f.m_idPlayer));
        foreach (FaceGeneratorOutput face in faces)
        {
            // Each picture must decode as a 128 by 128 bitmap.
            using (Bitmap picture = new Bitmap(new MemoryStream(face.m_image)))
                Assert.Equal(new Size(128, 128), picture.Size);
            string fg = System.Text.Encoding.UTF8.GetString(face.m_fg);
            // Each fg file must begin with a base model's text and contain both the shape and the
            // texture control lines.
            Assert.StartsWith("base ", fg);
            Assert.Contains("shapeCtl ", fg);
            Assert.Contains("textureCtl 27 -0.75", fg);
        }
        // The files are taken as they are read.
        Assert.Empty(FaceGenerator.GetFaces(dir, new List<int> { 11, 12 }));
    }

    [Fact]
    public void GenerateFaces_in_a_folder_with_a_space_on_a_comma_decimal_machine_writes_the_controls()
    {
        string dir = MakeFaceGenFolder("Face Gen ");
        CultureInfo culture = CultureInfo.CurrentCulture;
        // fr-FR uses a comma as decimal separator, so a control value formatted with the current
        // culture would read "-0,75" instead of "-0.75".
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        try
        {
            FaceGenerator.GenerateFaces(dir, new List<int> { 13 });
        }
        finally
        {
            // The original culture is restored even if generation throws, so later tests on this
            // thread are not affected.
            CultureInfo.CurrentCulture = culture;
        }

        FaceGeneratorOutput face = Assert.Single(FaceGenerator.GetFaces(dir, new List<int> { 13 }));
        Assert.Contains("textureCtl 27 -0.75", System.Text.Encoding.UTF8.GetString(face.m_fg));
    }

    [Fact]
    public void GetFaces_skips_an_id_with_no_picture_and_gives_null_for_a_negative_id()
    {
        string dir = MakeFaceGenFolder();
        // A positive id with no generated picture is skipped and gives an empty list, while a
        // negative id makes GetFaces return null.
        Assert.Empty(FaceGenerator.GetFaces(dir, new List<int> { 5 }));
        Assert.Null(FaceGenerator.GetFaces(dir, new List<int> { -5 }));
    }
}
