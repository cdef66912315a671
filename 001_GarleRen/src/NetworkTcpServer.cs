/*
 * Accepts TCP connections on a port and passes each connected client's stream to a caller-supplied
 * callback, on a new thread per client, closing the connection once the callback returns.
 * Initialize must run before Start. Start launches a listening thread that loops on accepting
 * clients, and Stop stops the listener and aborts that thread. Status messages and callback
 * exception messages collect in a shared text buffer guarded by a static mutex, and
 * ReadConsoleString drains that buffer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using System.Windows.Threading;

namespace GarleRen
{
    public class NetworkTcpServer
    {
        private TcpListener m_tcpListener;
        private Thread m_listenThread;

        /// <summary>
        /// The mutex is static, so all instances share one lock even though each has its own
        /// m_outputConsole buffer.
        /// </summary>
        static private Mutex m_consoleMutex = new Mutex();
        private string m_outputConsole;

        /// <summary>
        /// The callback runs on the client's own thread, and the client is closed as soon as it
        /// returns, so the stream must not be kept for later use.
        /// </summary>
        public delegate void OnReadClientStream(NetworkStream _clientStream);
        private OnReadClientStream m_onReadClientStream;
        public OnReadClientStream ClientStreamReader
        {
            set { m_onReadClientStream = value; }
            get { return m_onReadClientStream; }
        }

        /// <summary>
        /// Lets Start skip launching a second listening thread while one is running; Stop clears
        /// it.
        /// </summary>
        private bool mRunning;

        public void Initialize(int _listenPort)
        {
            mRunning = false;
            m_outputConsole = "";
            // IPAddress.Any accepts connections on every local interface; the listener is only
            // started later, inside ListenForClients.
            m_tcpListener = new TcpListener(IPAddress.Any, _listenPort);
            m_listenThread = new Thread(new ThreadStart(ListenForClients));
            m_onReadClientStream = null;
        }

        private void ListenForClients()
        {
            m_tcpListener.Start();
            OutputString("Listening thread started...");

            while(true)
            {
                // Each accept attempt is preceded by a 100 ms pause.
                Thread.Sleep(100);

                //blocks until a client has connected to the server
                TcpClient client;
                try
                {
                    client = m_tcpListener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    // Stopping the listener makes a blocked AcceptTcpClient throw, which ends the
                    // loop and the listening thread.
                    break;
                }
                catch (InvalidOperationException)
                {
                    break;
                }

                //create a thread to handle communication 
                //with connected client
                Thread clientThread = new Thread(new ParameterizedThreadStart(HandleClientComm));
                // Client threads are not tracked, so Stop does not end connections already being
                // served.
                clientThread.Start(client);
            }
        }

        private void HandleClientComm(object client)
        {
            OutputString("Received client communication.");

            TcpClient tcpClient = (TcpClient)client;
            NetworkStream clientStream = tcpClient.GetStream();

            try
            {
                // With no reader set, the connection is closed straight away.
                if (m_onReadClientStream != null)
                {
                    m_onReadClientStream(clientStream);
                }
            }
            catch (Exception e)
            {
                // The exception message goes to the console buffer and the log instead of escaping
                // the client thread.
                OutputString(e.Message);
            }
            finally
            {
                // The client is closed on every path, including when the callback throws.
                tcpClient.Close();
            }
        }

        private void OutputString(String _text)
        {
            m_consoleMutex.WaitOne();

            // Each message becomes one line, so ReadConsoleString returns all lines added since
            // the previous read.
            m_outputConsole = m_outputConsole + _text + "\n";

            ErrorHandler.Log(_text);

            m_consoleMutex.ReleaseMutex();
        }
        /// <summary>
        /// The text is read and cleared under the same lock, so a message appended concurrently
        /// lands either in this result or in the next one, not in both.
        /// </summary>
        public string ReadConsoleString()
        {
            m_consoleMutex.WaitOne();

            String temp = m_outputConsole;
            m_outputConsole = "";

            m_consoleMutex.ReleaseMutex();

            return temp;
        }

        public void Start()
        {
            if (mRunning == false)
            {
                mRunning = true;
                OutputString("Server started...");
                // A new Thread is created on every Start because a thread that has finished cannot
                // be started again.
                m_listenThread = new Thread(new ThreadStart(ListenForClients));
                m_listenThread.Start();
            }
        }

        public void Stop()
        {
            // Stopping the listener first unblocks AcceptTcpClient before the listening thread is
            // aborted.
            m_tcpListener.Stop();
            m_listenThread.Abort();

            mRunning = false;
            OutputString("Server stopped.");
        }
    }
}
