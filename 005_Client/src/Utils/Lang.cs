namespace Client.Utils
{
    /// <summary>A text in the current language (the grid export of SaveManager).</summary>
    public static class Lang
    {
        public static string T(string id)
        {
            return LocalizationLib.Localization.IsInitialized ? LocalizationLib.Localization.FormatString(id) : id;
        }
    }
}
