namespace Client
{
    /// <summary>The login and password the game was started with, tried at once by the account screen; empty when none was given.</summary>
    public static class FootUsControl
    {
        public static string ParamLogin = "";
        public static string ParamPassword = "";
    }
}
