/*
 * Pairs a CAssetRef with a file path; the constructor leaves both unset.
 */
namespace GarleRen
{

    public class CAssetRefFile
    {
        public CAssetRef AssetRef { get; set; }
        public string FilePath { get; set; }

        public CAssetRefFile()
        {
        }
    }
}
