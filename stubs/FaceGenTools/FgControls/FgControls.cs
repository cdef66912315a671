// Stand-in for the outside FaceGen program FgControls.exe (not the real tool): it reads the
// header and batch files FaceGenerator.GenerateFaces writes and sets each control value in the
// face's .fg file, which here is plain text, one "kind index value" line per control.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

static class FgControls
{
    static int Main(string[] args)
    {
        // Header: face count, control file, controls per face. Batch: per face, the .fg path, then
        // four lines per control (kind, symm, index, value).
        string[] header = File.ReadAllLines(FgPaths.ArgFile(args[0]));
        int faces = int.Parse(header[0]), controls = int.Parse(header[2]);
        string[] batch = File.ReadAllLines(FgPaths.ArgFile(args[1]));
        int line = 0;
        for (int f = 0; f < faces; f++)
        {
            string fg = FgPaths.Local(batch[line++]);
            List<string> entries = File.Exists(fg) ? File.ReadAllLines(fg).ToList() : new List<string>();
            for (int c = 0; c < controls; c++, line += 4)
            {
                string key = batch[line] + " " + batch[line + 2] + " ";
                entries.RemoveAll(e => e.StartsWith(key));
                entries.Add(key + batch[line + 3]);
            }
            File.WriteAllLines(fg, entries);
        }
        return 0;
    }
}
