/*
 * Holds a TCP listener bound to all local interfaces on one port. The constructor only creates the
 * listener; TcpCommHelper.StartServer starts it.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace GarleRen
{
    /// <summary>
    /// Tcp server Connection
    /// </summary>
    public class ServerConnection
    {
        TcpListener m_listener;
        int m_port;

        public int Port
        {
            get
            {
                return m_port;
            }
        }

        public TcpListener Listener
        {
            get
            {
                return m_listener;
            }
        }


        public ServerConnection(int _port)
        {
            m_port = _port;
            m_listener = new TcpListener(IPAddress.Any, _port);
        }

        public void Close()
        {
            try
            {
                // Stopping the listener ends acceptance of new clients. A failure is logged rather
                // than thrown, so a caller closing many connections in a row can carry on.
                m_listener.Stop();
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex.ToString());
            }
        }
    }
}
