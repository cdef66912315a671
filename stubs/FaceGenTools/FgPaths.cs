// Part of the FaceGen stand-ins (FgControls.exe, FgGenerate.exe): path handling shared by both.
using System;
using System.IO;

static class FgPaths
{
    // The caller writes Windows paths; they are read with this machine's separator.
    public static string Local(string path) { return path.Replace('\\', Path.DirectorySeparatorChar); }

    // Mono splits a started program's command line as a shell does, which drops unquoted
    // backslashes: "<folder>\Args" arrives as "<folder>Args". The argument files lie in the FaceGen
    // folder, which is this program's own, so the name is what follows that folder's path
    // (read from the program path as it was started, separators and all).
    public static string ArgFile(string arg)
    {
        if (File.Exists(Local(arg))) return Local(arg);
        string exe = Environment.GetCommandLineArgs()[0];
        string dir = exe.Substring(0, exe.LastIndexOfAny(new[] { '/', '\\' }));
        return Path.Combine(Local(dir), arg.Replace("/", "").Substring(dir.Replace("/", "").Replace("\\", "").Length));
    }
}
