// Part of the stand-in for the outside BitFactory.Logging library: the loggers the data
// service's configuration (DBConfig) builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace BitFactory.Logging
{
    /// <summary>Drops every entry.</summary>
    public class NullLogger : Logger
    {
        protected override bool DoLog(LogEntry logEntry)
        {
            return true;
        }
    }

    /// <summary>
    /// Sends each entry, one formatted line, to a log server over TCP; connects on first use and
    /// again after a failure, which it reports by returning false.
    /// </summary>
    public class SerialSocketLogger : Logger
    {
        private readonly string host;
        private readonly int port;
        private TcpClient client;
        private StreamWriter writer;

        public SerialSocketLogger(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        protected override bool DoLog(LogEntry logEntry)
        {
            try
            {
                if (writer == null)
                {
                    client = new TcpClient(host, port);
                    writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                }
                writer.WriteLine(Formatter.AsString(logEntry));
                return true;
            }
            catch (Exception)
            {
                if (client != null)
                    client.Close();
                client = null;
                writer = null;
                return false;
            }
        }
    }

    /// <summary>
    /// Passes entries to another logger and keeps those it could not write, up to maxEntries, to
    /// try them again first, at most once every retrySeconds.
    /// </summary>
    public class InsistentLogger : Logger
    {
        private readonly Logger logger;
        private readonly int maxEntries;
        private readonly TimeSpan retryInterval;
        private readonly Queue<LogEntry> pending = new Queue<LogEntry>();
        private DateTime lastTry = DateTime.MinValue;

        public InsistentLogger(Logger logger, int maxEntries, int retrySeconds)
        {
            this.logger = logger;
            this.maxEntries = maxEntries;
            retryInterval = TimeSpan.FromSeconds(retrySeconds);
        }

        protected override bool DoLog(LogEntry logEntry)
        {
            lock (pending)
            {
                if (pending.Count < maxEntries)
                    pending.Enqueue(logEntry);
                if (pending.Count > 1 && DateTime.Now - lastTry < retryInterval)
                    return true;
                lastTry = DateTime.Now;
                while (pending.Count > 0 && logger.Write(pending.Peek()))
                    pending.Dequeue();
                return true;
            }
        }
    }
}
