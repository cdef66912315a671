namespace GarleRen
{
    public class DecalNodeParam
    {
        public CAssetObj Material { get; set; }
        public uint SortOffset {get; set;}
        /// <summary>
        /// Read-only and constant, so every instance reports the same type name whatever its other
        /// properties hold.
        /// </summary>
        public string TypeName
        {
            get
            {
                return "DecalNode";
            }
        }
    }
}
