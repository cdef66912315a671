/*
 * Turns asset file paths between the forms the tool chain uses: asset-root-relative, rooted, and
 * per-platform converted output names. It also provides fixed locations under the user's Documents
 * folder. Local roots are relative strings such as "../Assets/", so anything built from them
 * resolves against the process's current directory when Path.GetFullPath or a file call uses it.
 * GetRelativeAssetFilePath and IsAssetPathValid accept a rooted path only when it begins with the
 * resolved asset root. GetAssetOutputFilePath maps a source asset to its converter's output file,
 * optionally placed under the platform output folder. All members are static and keep no fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace GarleRen
{
    public class DataPathResolver
    {
        /// <summary>
        /// Compare 2 paths.
        /// </summary>
        public static bool ComparePaths(String sP1, String sP2)
        {
            // Two null-or-empty paths count as equal, and one empty path against one non-empty
            // path counts as different. Only when both are set are they resolved with
            // Path.GetFullPath and lower-cased, so "Data\\x" and ".\\data\\X" match when run from
            // the same current directory.
            bool res = true;
            bool sP1Null = String.IsNullOrEmpty(sP1);
            bool sP2Null = String.IsNullOrEmpty(sP2);

            if (sP1Null != sP2Null)
            {
                res = false;
            }
            else if (!sP1Null && !sP2Null)
            {
                String sP1Lower = Path.GetFullPath(Misc.FormatPathBackSlash(sP1)).ToLower();
                String sP2Lower = Path.GetFullPath(Misc.FormatPathBackSlash(sP2)).ToLower();
                res = sP1Lower == sP2Lower;
            }

            return res;
        }

        /// <summary>
        /// Return if sP1 path contains sP2 path.
        /// </summary>
        public static bool PathContains(String sP1, String sP2)
        {
            // Both paths are resolved and lower-cased as in ComparePaths, then tested with a plain
            // substring search. The result is therefore true wherever sP2's resolved text occurs
            // inside sP1's, not only as a leading folder.
            String sP1Lower = Path.GetFullPath(Misc.FormatPathBackSlash(sP1)).ToLower();
            String sP2Lower = Path.GetFullPath(Misc.FormatPathBackSlash(sP2)).ToLower();
            return sP1Lower.Contains(sP2Lower);
        }

        public static void ResetLocalPaths()
        {
        }

        public static String LocalEditorsPath
        {
            get
            {
                return "../Version_PC/";
            }
        }

        public static String LocalAssetRootPath
        {
            get
            {
                return "../Assets/";
            }
        }

        public static String LocalAssetOutputPath
        {
            get
            {
                return "../Version_PC/";
            }
        }

        public static String LocalAssetOutputPlatformPath(AssetPlatform platform)
        {
            // LocalAssetOutputPath is a non-empty constant, so the platform folder is always
            // appended. For a platform whose enum name is P, the string is
            // "../Version_PC/Version_P\\Data\\" before Misc.FormatPath.
            String res = LocalAssetOutputPath;
            String platformDataPath = "Version_" + platform.ToString() + "\\Data\\";
            if (res.Length > 0)
            {
                res += platformDataPath;
            }
            return Misc.FormatPath(res);
        }

        public static String LocalConvertersPath
        {
            get
            {
                return "../Converters/";
            }
        }

        public static string GetAbsoluteAssetFilePath(String _relative)
        {
            String absolutePath = "";
            String relativePath = Misc.FormatPath(_relative);

            if (relativePath != "")
            {
                // A relative path is prefixed with the asset root, which is itself relative, so
                // the returned path still depends on the current directory. Rooted paths pass
                // through unchanged, and empty input yields "".
                if (!Path.IsPathRooted(relativePath))
                {
                    absolutePath = LocalAssetRootPath + relativePath;
                }
                else
                {
                    absolutePath = relativePath;
                }
            }
            return absolutePath;
        }

        public static string GetRelativeAssetFilePath(string _absolute)
        {
            string relativePath = "";
            string absolutePath = Misc.FormatPath(_absolute);

            if (absolutePath != "")
            {
                // Only rooted input is checked against the asset root. A relative input is taken
                // as asset-relative already and returned as formatted.
                if (Path.IsPathRooted(absolutePath))
                {
                    String localAssetPath = Misc.FormatPath(Path.GetFullPath(LocalAssetRootPath));
                    // The resolved root is matched at the start of the path, case-insensitively,
                    // and the prefix is then cut by length.
                    if (!absolutePath.ToLower().StartsWith(localAssetPath.ToLower(), StringComparison.Ordinal))
                    {
                        // A rooted path outside the asset root is logged, and the method returns
                        // "" instead of throwing.
                        ErrorHandler.Log("Create : " + absolutePath + ".\nWrong path, file needs to be in " + localAssetPath + ".");
                    }
                    else
                    {
                        relativePath = absolutePath.Substring(localAssetPath.Length);
                    }
                }
                else
                {
                    relativePath = absolutePath;
                }
            }
            return relativePath;
        }

        /// <summary>
        /// Get output file path for given asset.
        /// </summary>
        public static string GetAssetOutputFilePath(String _filePath, long _guid, AssetPlatform _platform, Converter _converter, bool relative)
        {
            String outputPath = "";
            try
            {
                // A missing converter is logged and returns "" at once, without going through
                // Misc.FormatPath.
                if (_converter == null)
                {
                    ErrorHandler.Log("Couldn't find appropriate converter for " + _filePath + " on " + _platform.ToString());
                    return "";
                }

                String outputExt = _converter.OutputExtension;
                // An empty OutputExtension keeps the source extension, so the output name differs
                // from the source only by the id suffix.
                String targetExt = string.IsNullOrEmpty(outputExt) ? System.IO.Path.GetExtension(_filePath) : "." + outputExt;

                // Example with relative true: "tex/rock.png", guid 42 and extension "dds" give
                // "tex" + "/" + "rock_42" + ".dds". With relative false, the platform output
                // folder is placed in front.
                outputPath = (relative ? "" : LocalAssetOutputPlatformPath(_platform)) + System.IO.Path.GetDirectoryName(_filePath) + "/" + System.IO.Path.GetFileNameWithoutExtension(_filePath) + "_" + _guid + targetExt;
                // Joining the pieces can put two slashes together where one piece ends in "/" and
                // the next starts with one; each such pair is collapsed to a single slash.
                outputPath = outputPath.Replace("//", "/");

            }
            catch (Exception e)
            {
                // Any exception from the path calls, for instance from invalid path characters, is
                // logged. outputPath is then still "", which is formatted and returned.
                ErrorHandler.LogError(e.ToString());
            }



            return Misc.FormatPath(outputPath);
        }

        public static string GetAssetOutputFilePath(CAssetRef _asset, AssetPlatform _platform, Converter _converter, bool relative)
        {
            // The numeric suffix comes from Misc.GenerateIntIdFromString applied to the asset's
            // Param, so the output name is tied to that string.
            return GetAssetOutputFilePath(_asset.FilePath, Misc.GenerateIntIdFromString(_asset.Param), _platform, _converter, relative);
        }

        public static bool IsAssetPathValid(String _path)
        {
            bool res = true;
            // Rooted paths are valid only under the resolved asset root, compared lower-cased. Any
            // non-rooted path, including an empty one, stays valid because res starts true.
            if (System.IO.Path.IsPathRooted(_path))
            {
                String localPath = Misc.FormatPath(Path.GetFullPath(LocalAssetRootPath)).ToLower();
                String param = Misc.FormatPath(_path).ToLower();
                if (!param.StartsWith(localPath, StringComparison.Ordinal))
                {
                    res = false;
                }
            }
            else if (_path.Length > 0)
            {
                res = true;
            }
            return res;
        }

        public static String WorkingDirectory
        {
            get
            {
                String workingDirectory = Misc.FormatPath(Directory.GetCurrentDirectory());
                String parentDirectory = Misc.FormatPath(Directory.GetParent(workingDirectory).FullName);
                // The result is the folder of the process's first module file, normally the
                // executable, not the current directory.
                Process procInfo = Process.GetCurrentProcess();
                String procFilePath = procInfo.Modules[0].FileName;
                return Misc.FormatPath(Path.GetDirectoryName(procFilePath));
            }
        }

        public static String UserToolChain
        {
            get
            {
                // Environment.SpecialFolder.Personal is the user's Documents folder on Windows.
                // The other user tool-chain paths below build on this one using backslashes.
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiveLor";
            }
        }

        public static String UserToolChainResources
        {
            get
            {
                return UserToolChain + "\\Resources";
            }
        }

        public static String ProjectsRootPath
        {
            get
            {
                String projectMgrResourcesPath = UserToolChain + "\\Resources\\AssetsManager\\Projects\\";
                // Reading this property creates the folder when it is missing, so even a read
                // touches the file system and can throw if creation fails.
                if (!Directory.Exists(projectMgrResourcesPath))
                {
                    Directory.CreateDirectory(projectMgrResourcesPath);
                }
                return projectMgrResourcesPath;
            }
        }

        public static String UserToolChainThumbnail
        {
            get
            {
                return UserToolChain + "\\Thumbnail";
            }
        }

        public static String ThumbnailPath
        {
            get
            {
                return LocalAssetRootPath + "\\Thumbnails";
            }
        }

        public static String CurrentUserToolChainResources
        {
            get
            {
                // Backslashes from the user paths are turned into forward slashes before the
                // per-application folder name and a trailing slash are added.
                return UserToolChainResources.Replace('\\', '/') + "/" + Misc.GetApplicationName() + "/";
            }
        }

        public static String DatabaseBinsPath
        {
            get
            {
                return "C:/AssetsDatabase/db";
            }
        }

        public static ErrorCode InitializeFromJson(String _filPath)
        {
            return ErrorCode.NO_ERROR;
        }
    }
}
