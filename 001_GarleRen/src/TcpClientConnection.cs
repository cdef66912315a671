/*
 * Wraps one TcpClient with a server name and port, exposing its network stream, timeouts and
 * connection state, and runs an optional OnClosed callback when closed. Stream access goes through
 * NetStream, which logs and returns null instead of throwing when the stream cannot be obtained.
 * In that case ReadTimeout and WriteTimeout log, with the getters falling back to -1 and the
 * setters doing nothing. Connected is true only when the socket reports connected and its stream
 * can be obtained.
 */
using System;
using System.Net.Sockets;

namespace GarleRen
{
    /// <summary>
    /// Tcp Client connection
    /// </summary>
    public class TcpClientConnection
    {
        public delegate void OnClosedDel(TcpClientConnection _clientCo);

        string m_serverName;
        int m_serverPort;

        TcpClient m_clientTcp;
                
        /// <summary>
        /// Called by Close after the socket is closed, with this connection as the argument; null
        /// means no callback.
        /// </summary>
        public OnClosedDel OnClosed { get; set; }

        public int ReadTimeout
        {
            get
            {
                // -1 is returned when there is no stream, the same value NetworkStream uses for an
                // infinite timeout.
                int timeOut = -1;
                if (NetStream != null)
                {
                    timeOut = NetStream.ReadTimeout;
                }
                else
                {
                    ErrorHandler.LogError("Get ReadTimeout : NetStream is null !");
                }

                return timeOut;
            }
            set
            {
                if (NetStream != null)
                {
                    NetStream.ReadTimeout = value;
                }
                else
                {
                    ErrorHandler.LogError("Set ReadTimeout : NetStream is null !");
                }
            }
        }


        public int WriteTimeout
        {
            get
            {
                int timeOut = -1;
                if (NetStream != null)
                {
                    timeOut = NetStream.WriteTimeout;
                }
                else
                {
                    ErrorHandler.LogError("Get WriteTimeout : NetStream is null !");
                }

                return timeOut;
            }
            set
            {
                if (NetStream != null)
                {
                    NetStream.WriteTimeout = value;
                }
                else
                {
                    ErrorHandler.LogError("Set WriteTimeout : NetStream is null !");
                }
            }
        }
         

        public int Port
        {
            get
            {
                return m_serverPort;
            }
        }

        public TcpClient ClientTcp
        {
            get
            {
                return m_clientTcp;
            }
        }

        public NetworkStream NetStream
        {
            get
            {
                try
                {
                    // GetStream is called on each access. It throws when the socket is not
                    // connected, which the catch turns into a logged error and a null result.
                    return m_clientTcp != null ? m_clientTcp.GetStream() : null;
                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex.ToString());
                    return null;
                }
            }
        }
        
        public bool Connected
        {
            get
            {
                bool bConnected = m_clientTcp != null ? m_clientTcp.Connected : false;
                // TcpClient.Connected reflects the state as of the last socket operation, so true
                // here does not show that the peer is still there; the stream check additionally
                // requires GetStream to succeed.
                bConnected = bConnected && NetStream != null;
                return bConnected;
            }
        }
             

        public TcpClientConnection(string _serverName, int _port, TcpClient _client,
            int _readTimeout = -1, int _writeTimeout = -1)
        {
            OnClosed = null;

            m_serverName = _serverName;
            m_clientTcp = _client;
            m_serverPort = _port;

            // The timeouts are set through NetStream, so the client must already be connected;
            // otherwise NetStream is null and these assignments throw.
            NetStream.ReadTimeout = _readTimeout;
            NetStream.WriteTimeout = _writeTimeout;
        }



        public void Close()
        {         
            // The callback below runs even when there is no TcpClient to close, so listeners hear
            // about every Close call.
            if (ClientTcp != null)
            {
                ClientTcp.Close();
            }

            if (OnClosed != null)
            {
                OnClosed.Invoke(this);
            }
        }
    }
}
