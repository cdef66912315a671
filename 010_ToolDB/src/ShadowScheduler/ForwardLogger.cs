/*
 * Forwards each entry's severity, category and message to the Logger held in TagValue and always
 * reports success. Without a tag, entries are dropped.
 */
using BitFactory.Logging;

namespace ShadowScheduler
{
    public class ForwardLogger : LogReceiverLogger
    {
        protected override void PreStart()
        {
        }
        protected override bool DoLog(LogEntry aLogEntry)
        {
            if (TagValue != null)
            {
                Logger logger = TagValue as Logger;
                logger.Log(aLogEntry.Severity, aLogEntry.Category, aLogEntry.Message);
            }
            return true;
        }


    }
}
