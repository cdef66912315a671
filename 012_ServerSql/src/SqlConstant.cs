namespace Server.Sql
{
    public static class SqlConstant
    {
        /// <summary>Date and time as written into SQL text, read back by both MySQL and SQLite.</summary>
        public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    }
}
