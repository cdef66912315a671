// Stand-in for BitFactory.Logging, an outside logging library that no package registry serves.
// It holds only the members this project calls, written from those callers: a Logger turns each
// call into a LogEntry and hands it to DoLog; a CompositeLogger passes entries on to its loggers.
using System;
using System.Collections.Generic;

namespace BitFactory.Logging
{
    public enum LogSeverity
    {
        Debug,
        Info,
        Status,
        Warning,
        Error,
        Critical,
        Fatal
    }

    /// <summary>One logged message with its severity and the time it was made.</summary>
    public class LogEntry
    {
        public LogEntry(LogSeverity severity, object category, string message)
        {
            Severity = severity;
            Category = category;
            Message = message;
            Date = DateTime.Now;
        }

        public LogSeverity Severity { get; private set; }
        public object Category { get; private set; }
        public string Message { get; private set; }
        public DateTime Date { get; private set; }
    }

    /// <summary>Turns an entry into the text a logger writes.</summary>
    public class LogEntryFormatter
    {
        /// <summary>"F" writes the time, severity and category before the message; else only the message.</summary>
        public string FormatString { get; set; }

        public string AsString(LogEntry logEntry)
        {
            if (FormatString == "F")
                return string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}", logEntry.Date, logEntry.Severity, logEntry.Category, logEntry.Message);
            return logEntry.Message;
        }
    }

    /// <summary>
    /// Base of every logger: each Log call becomes a LogEntry that DoLog writes, unless its
    /// severity is below SeverityThreshold.
    /// </summary>
    public abstract class Logger
    {
        private LogEntryFormatter formatter = new LogEntryFormatter();

        public LogEntryFormatter Formatter { get { return formatter; } set { formatter = value; } }

        public LogSeverity SeverityThreshold { get; set; }

        public bool LogInfo(string message)
        {
            return Log(LogSeverity.Info, null, message);
        }

        public bool LogError(string message)
        {
            return Log(LogSeverity.Error, null, message);
        }

        public bool LogWarning(string message)
        {
            return Log(LogSeverity.Warning, null, message);
        }

        public bool LogWarning(object category, string message)
        {
            return Log(LogSeverity.Warning, category, message);
        }

        public bool LogDebug(string message)
        {
            return Log(LogSeverity.Debug, null, message);
        }

        public bool Log(LogSeverity severity, object category, string message)
        {
            if (severity < SeverityThreshold)
                return true;
            return DoLog(new LogEntry(severity, category, message));
        }

        internal bool Write(LogEntry logEntry)
        {
            return DoLog(logEntry);
        }

        /// <summary>Writes the entry; returns false when it could not be written.</summary>
        protected abstract bool DoLog(LogEntry logEntry);
    }

    /// <summary>Passes every entry on to each of its loggers; with none it drops the entry.</summary>
    public class CompositeLogger : Logger
    {
        private readonly List<Logger> loggers = new List<Logger>();

        protected override bool DoLog(LogEntry logEntry)
        {
            bool result = true;
            foreach (Logger logger in loggers)
                result &= logger.Write(logEntry);
            return result;
        }
    }
}
