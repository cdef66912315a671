/*
 * Parameters of a remote asset request. By default it asks synchronously for the cooked PC
 * version, with no data sent back and UpdateDB set. Platform is plain text here, unlike the
 * AssetPlatform enum used elsewhere.
 */
using System;

namespace GarleRen
{
    public class RPCAssetRequest
    {

        public RPCAssetRequest()
        {
            Cooked = true;
            Synchronous = true;
            SendData = false;
            Platform = "PC";
            TypeID = 0;
            FilePath = "";
            Params = "";
            UpdateDB = true;
        }

        public string FilePath { get; set; }
        public string Params { get; set; }
        public UInt32 TypeID { get; set; }

        public bool Cooked { get; set; }
        public bool Synchronous { get; set; }
        public bool SendData { get; set; }

        public String Platform { get; set; }
        public bool UpdateDB { get; set; }
    }
}
