namespace Tool
{
    /// <summary>
    /// The messages the game rules put in a failed StatusInfo. A message is its key: the client
    /// shows it through its Localized.xml strings, as it does the codes other calls return.
    /// </summary>
    internal static class Res
    {
        public static string GetString(string name)
        {
            return name;
        }
    }

    internal static class ErrorMessage
    {
        public static string GetString(string name)
        {
            return name;
        }
    }
}
