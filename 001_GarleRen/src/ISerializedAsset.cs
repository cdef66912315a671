/*
 * Contract for assets serialized with Json.NET, each carrying a version number and a list of
 * dependencies.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GarleRen
{
    public interface ISerializedAsset
    {
        int SerializeVersion { get; set; }        
        /// <summary>
        /// JsonIgnore keeps DataType out of the JSON output.
        /// </summary>
        [JsonIgnoreAttribute]
        AssetType DataType { get; }
        List<CAssetObj> Dependencies { get; set; }
    }
}
