/*
 * Lazily builds one shared CompositeLogger on first access and returns that same instance on every
 * later access.
 */
using BitFactory.Logging;

namespace Server.Sql
{
 public class SqlLogger
 {
  //--------------------------------------------------------------
  // Logger
  //--------------------------------------------------------------
  private static Logger logger;
  public static Logger Logger
  {
   get
   {
    if (logger == null)
    {
     CompositeLogger compositeLogger = new CompositeLogger();

     logger = compositeLogger;
    }
    return logger;
   }
  }
 }
}
