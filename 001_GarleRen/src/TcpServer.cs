/*
 * Abstract base for request/response TCP servers: the subclass supplies Response, which maps a
 * received message to reply bytes. Init binds and starts the listener plus a named thread that
 * accepts clients until Shutdown. Each client gets a StoppableThread that runs ProcessClientStream
 * repeatedly, handling one message per call. Messages and replies both carry a 4-byte length
 * prefix in BitConverter's machine byte order. Servers register in a static list so that
 * CloseAllServers can shut all of them down.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Threading;

namespace GarleRen
{
    public abstract class TcpServer
    {
        private TcpListener m_tcpListener;
        private Thread m_listenThread;
        private bool m_stopListeningThread;
        /// <summary>
        /// Client threads stay queued even after their connection ends, until Shutdown dequeues
        /// them.
        /// </summary>
        private ThreadSafeQueue<StoppableThread> m_runningTheads;
        private static List<TcpServer> s_runningServers = new List<TcpServer>();

        /// <summary>
        /// _input holds one spare byte past _buffersize; returning an empty array sends no reply.
        /// </summary>
        public abstract byte[] Response(byte[] _input, int _buffersize);

        public TcpServer()
        {
            m_runningTheads = new ThreadSafeQueue<StoppableThread>();
        }

        public static IEnumerable<TcpServer> RunningServers
        {
            get
            {
                return s_runningServers;
            }
        }

        public static bool CloseAllServers()
        {
            bool bClosedSomthing = false;
            // Shutdown(false) keeps the list unchanged during ForEach, since removing entries
            // would break the iteration; the servers stay listed afterwards.
            s_runningServers.ForEach(o =>
            {
                o.Shutdown(false);
                bClosedSomthing = true;
            });
            return bClosedSomthing;
        }

        /// <summary>
        /// Handles one message per call; returning true makes the StoppableThread call it again,
        /// and false closes the client and ends that thread.
        /// </summary>
        private static bool ProcessClientStream(object[] _params)
        {
            TcpServer pServer = _params[0] as TcpServer;
            TcpClient pClient = _params[1] as TcpClient;
            bool bLoop = true;
            try
            {
                var stream = pClient.GetStream();
                var header = new byte[4];
                int read = 0;

                // Anything other than a full 4-byte header, such as a closed connection, ends the
                // session.
                bLoop = TcpCommHelper.ReadFull(stream, header) == 4;
                if (bLoop == true)
                {
                    // A header of four 255 bytes acts as a close request and ends the connection
                    // without a reply.
                    bLoop = header[0] != 255 || header[1] != 255 || header[2] != 255 || header[3] != 255;
                    if (bLoop == true)
                    {
                        // For example, header bytes 05 00 00 00 give a size of 5 on a
                        // little-endian machine.
                        int size = BitConverter.ToInt32(header, 0);

                        // Negative sizes end the connection; a size of zero still calls Response,
                        // with empty input.
                        bLoop = size >= 0;
                        if (bLoop == true)
                        {
                            var received = new MemoryStream();
                            var chunk = new byte[4096];
                            int totalRead = 0;
                            // Reads in chunks of at most 4096 bytes and never past size, so the
                            // bytes of the next message stay in the stream; a size of 10000 is
                            // read as 4096, 4096 and 1808. A read of 0 means the peer closed
                            // early.
                            while (totalRead < size && (read = stream.Read(chunk, 0, Math.Min(chunk.Length, size - totalRead))) > 0)
                            {
                                received.Write(chunk, 0, read);
                                totalRead += read;
                            }
                            bLoop = totalRead == size;
                            if (bLoop == true)
                            {
                                // The buffer is one byte longer than the payload, and that extra
                                // byte stays zero.
                                var buffer = new byte[size + 1];
                                Buffer.BlockCopy(received.GetBuffer(), 0, buffer, 0, totalRead);
                                var response = pServer.Response(buffer, totalRead);
                                if (response.Length > 0)
                                {
                                    // The reply's length prefix uses the same byte order as
                                    // incoming headers.
                                    stream.Write(BitConverter.GetBytes(response.Length), 0, 4);
                                    stream.Write(response, 0, response.Length);
                                    stream.Flush();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) { bLoop = false; }

            // Covers every way the exchange can fail, including exceptions caught above.
            if (bLoop == false)
            {
                pClient.Close();
                ErrorHandler.Log("[TCP SERVER] A Connection ended.");
            }

            return bLoop;
        }

        public void AcceptClientSynchronous()
        {
            TcpClient tcpClient = null;
            try
            {
                // Blocks until a client connects; if the listener is stopped, the exception is
                // logged and no thread is created.
                tcpClient = m_tcpListener.AcceptTcpClient();
            }
            catch (Exception e)
            {
                ErrorHandler.LogError(e.ToString());
            }

            if (tcpClient != null)
            {
                // The params order (server, then client) is what ProcessClientStream and Shutdown
                // read back by index. With the default Interval, the thread waits up to 100 ms
                // after each message before reading the next one.
                var thread = new StoppableThread(ProcessClientStream, "TcpServer", new object[] { this, tcpClient });
                thread.Start();
                m_runningTheads.Enqueue(thread);
            }
        }

        public bool Init(int _port, string _name)
        {
            m_tcpListener = new TcpListener(IPAddress.Any, _port);
            // ReuseAddress has to be set before Start so that it applies to the bind.
            m_tcpListener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_tcpListener.Start();

            m_listenThread = new Thread(ListenForClients);
            m_listenThread.Name = _name;
            m_stopListeningThread = false;
            m_listenThread.Start();
            s_runningServers.Add(this);
            return true;
        }

        /// <summary>
        /// Returns true as soon as any queued client thread is still alive; threads of ended
        /// connections remain queued but report not alive.
        /// </summary>
        public bool HasClientConnected()
        {
            var pList = m_runningTheads.Lock(0);

            bool bFound = false;
            foreach (var o in pList)
            {
                if (o.IsAlive == true)
                {
                    bFound = true;
                    break;
                }
            }

            m_runningTheads.Unlock();
            return bFound;
        }

        public void Shutdown(bool bRemoveFromList = true)
        {
            // The flag is read only between accepts; the blocked accept itself ends when the
            // listener is stopped below.
            m_stopListeningThread = true;
            StoppableThread pThread = null;
            do
            {
                pThread = m_runningTheads.Dequeue(false);
                if (pThread != null)
                { // forcing the stream closing
                    var client = pThread.Params[1] as TcpClient;
                    // Closing the client makes ProcessClientStream's blocked read fail, so it
                    // returns false and its thread can end before StopAndWaitEnd waits on it.
                    client.Close();
                    Thread.Sleep(100);

                    if (pThread != null)
                        pThread.StopAndWaitEnd();
                }
            } while (pThread != null);

            m_tcpListener.Stop();
            // CloseAllServers passes false so its own ForEach over this list is not disturbed.
            if (bRemoveFromList == true)
                s_runningServers.Remove(this);
        }

        private void ListenForClients()
        {
            try
            {
                while (m_stopListeningThread == false)
                {
                    AcceptClientSynchronous();
                }
            }
            catch (Exception e)
            {
                string sMsg = "TcpServer Listener error !" + e.ToString();
                sMsg += "\n Exception : " + e.ToString();
                if (e is SocketException)
                {
                    sMsg += "\n Socket Exception : " + (e as SocketException).Message;
                }
                ErrorHandler.LogError(sMsg);
            }
            finally
            {
                // The listener is stopped even when the accept loop ended by exception.
                m_tcpListener.Stop();
            }
            ErrorHandler.Log("[TCP SERVER] Tcp Server stopped.");
        }
    }
}
