// Stand-in for BitFactory.Logging (see Logging.cs): the receiving side of socket logging and the
// Logger calls the scheduler makes, written from its callers (010_ToolDB ShadowScheduler).
// A LogReceiverLoggerFactory listens on a TCP port; each connection gets a new logger of the
// given LogReceiverLogger type, holding the factory's tag, which logs every entry read from it.
// An entry on the wire is its severity (int), category (string) and message (string), as
// BinaryWriter writes them.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace BitFactory.Logging
{
    public static class LoggerExtensions
    {
        public static bool LogWarning(this Logger logger, string message)
        {
            return logger.Log(LogSeverity.Warning, null, message);
        }

        public static bool LogWarning(this Logger logger, object category, string message)
        {
            return logger.Log(LogSeverity.Warning, category, message);
        }

        public static bool LogDebug(this Logger logger, string message)
        {
            return logger.Log(LogSeverity.Debug, null, message);
        }
    }

    /// <summary>A logger fed by one socket connection; TagValue is the factory's tag.</summary>
    public abstract class LogReceiverLogger : Logger
    {
        public object TagValue { get; set; }

        /// <summary>Called once before the first entry is read.</summary>
        protected abstract void PreStart();

        public static void WriteEntry(BinaryWriter writer, LogEntry entry)
        {
            writer.Write((int)entry.Severity);
            writer.Write(entry.Category == null ? "" : entry.Category.ToString());
            writer.Write(entry.Message ?? "");
            writer.Flush();
        }

        internal void Receive(Stream stream)
        {
            PreStart();
            var reader = new BinaryReader(stream);
            try
            {
                while (true)
                {
                    var severity = (LogSeverity)reader.ReadInt32();
                    string category = reader.ReadString();
                    string message = reader.ReadString();
                    DoLog(new LogEntry(severity, category.Length == 0 ? null : category, message));
                }
            }
            catch (EndOfStreamException)
            {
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
