// Stand-in for BitFactory.Logging (see Logging.cs): the receiving side of socket logging, written
// from its caller (010_ToolDB ShadowScheduler).
// A LogReceiverLoggerFactory listens on a TCP port; each connection gets a new logger of the
// given LogReceiverLogger type, holding the factory's tag, which logs every entry read from it.
// An entry on the wire is one line of text, as SerialSocketLogger sends it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BitFactory.Logging
{
    /// <summary>A logger fed by one socket connection; TagValue is the factory's tag.</summary>
    public abstract class LogReceiverLogger : Logger
    {
        public object TagValue { get; set; }

        /// <summary>Called once before the first entry is read.</summary>
        protected abstract void PreStart();

        internal void Receive(Stream stream)
        {
            PreStart();
            var reader = new StreamReader(stream);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    DoLog(new LogEntry(LogSeverity.Info, null, line));
                }
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>Listens on a port and starts a logger of the given type for each connection.</summary>
    public class LogReceiverLoggerFactory
    {
        private readonly TcpListener listener;

        /// <exception cref="SocketException">The port cannot be opened.</exception>
        public LogReceiverLoggerFactory(Type loggerType, int port, object tag)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            var thread = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    var logger = (LogReceiverLogger)Activator.CreateInstance(loggerType);
                    logger.TagValue = tag;
                    new Thread(() =>
                    {
                        using (client)
                            logger.Receive(client.GetStream());
                    }) { IsBackground = true }.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
