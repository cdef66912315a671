/*
 * Wraps a long in an AssetId object; the explicit cast from long builds a new instance, so
 * (AssetId)5L holds value 5.
 */
namespace GarleRen
{
    public class AssetId
    {
        public long value {get;set;}

        public AssetId(long value)
        {
            this.value = value;
        }

        static public explicit operator AssetId(long b)
        {
            AssetId __retObj__ = new AssetId(b);
            return __retObj__;
        }
    }
}
