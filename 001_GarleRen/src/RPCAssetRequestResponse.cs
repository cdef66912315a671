/*
 * Reply to a remote asset request: a success flag, a file path and a listen port, defaulting to
 * failure, an empty path and port 0.
 */
namespace GarleRen
{
    public class RPCAssetRequestResponse
    {

        public RPCAssetRequestResponse()
        {
            Succeeded = false;
            FilePath = "";
            ListenPort = 0;
        }

        public bool Succeeded { get; set; }

        public string FilePath { get; set; }

        public int ListenPort { get; set; }

    }
}
