/*
 * Plain pair of an integer id and a name.
 */
namespace GarleRen
{
    public struct SimpleAssetDesc
    {
        public int m_id;
        public string Name;
    }
}
