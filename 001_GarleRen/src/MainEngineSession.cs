using System;
using GarleRen.RPC;

namespace GarleRen
{
    /// <summary>
    /// The RPC link to one engine process: the TCP client, the command proxy over it and the
    /// engine's RPC root. RpcRoot stays null when the engine could not be reached or did not answer.
    /// </summary>
    public class MainEngineSession
    {
        public EngineSession EngineSession { get; private set; }
        public RpcNetClient RpcNetClient { get; private set; }
        public RpcClient RpcClient { get; private set; }
        public Root RpcRoot { get; private set; }

        public MainEngineSession(EngineSession _engineSession)
        {
            EngineSession = _engineSession;
        }

        /// <summary>
        /// Connects to the engine on _host and the session's port, trying _tries times 50 ms apart,
        /// then asks it for its RPC root.
        /// </summary>
        public bool Connect(string _host, int _tries)
        {
            RpcNetClient = new RpcNetClient();
            if (!RpcNetClient.Connect(_host, EngineSession.Port, _tries))
                return false;

            RpcClient = new RpcClient();
            RpcClient.RpcNetClient = RpcNetClient.Marshaled;
            try
            {
                RpcRoot = Root.GetRPCSingleton(RpcClient);
            }
            catch (Exception ex)
            {
                // An engine that gives no reply leaves GetRPCSingleton with a null root.
                ErrorHandler.LogError("Engine did not answer : " + ex.Message);
            }
            return RpcRoot != null;
        }

        /// <summary>
        /// Closes the RPC link, then lets the engine process go.
        /// </summary>
        public void Release()
        {
            if (RpcClient != null)
                RpcClient.Release();
            else if (RpcNetClient != null)
                RpcNetClient.Release();
            EngineSession.Release();
        }
    }
}
