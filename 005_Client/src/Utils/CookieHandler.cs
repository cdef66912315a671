/*
 * Keeps small key/value settings in a text file under the user's application-data folder, one
 * key=expiry=value line per cookie. Each call reads the whole file. SetCookie and DeleteCookie
 * rewrite the file in full from the parsed entries. GetCookie drops entries whose expiry has
 * passed or cannot be read. Each set moves that cookie's expiry to now plus the instance's
 * lifetime, which is 30 days for the shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Client.Utils
{
    /// <summary>
    /// The client's cookies (language, login, tutorial, visited pages): key=value lines with
    /// their expiry, in a file under ApplicationData beside the game's data. A cookie older
    /// than the given number of days reads as null.
    /// </summary>
    public class CookieHandler
    {
        private static CookieHandler _instance;
        public static CookieHandler Instance
        {
            get { return _instance ?? (_instance = new CookieHandler(30)); }
        }

        private readonly int _days;
        private readonly string _path;

        public CookieHandler(int days)
        {
            _days = days;
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ExampleStudio", "FrontPageSportsFootball");
            // Creates the folder when it is absent, so later reads and writes need no check.
            Directory.CreateDirectory(folder);
            _path = Path.Combine(folder, "cookies.txt");
        }

        public string GetCookie(string key)
        {
            string[] entry;
            if (!Read().TryGetValue(key, out entry))
                return null;
            DateTime expires;
            // The expiry is written in round-trip form and read back with RoundtripKind, so it
            // compares as UTC against UtcNow.
            if (!DateTime.TryParse(entry[0], null, System.Globalization.DateTimeStyles.RoundtripKind, out expires) || expires < DateTime.UtcNow)
                return null;
            return entry[1];
        }

        public void SetCookie(string key, string value)
        {
            Dictionary<string, string[]> cookies = Read();
            // A null value is stored as an empty string, so reading it back gives "" rather than
            // null.
            cookies[key] = new string[] { DateTime.UtcNow.AddDays(_days).ToString("o"), value ?? string.Empty };
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string[]> cookie in cookies)
                lines.Add(cookie.Key + "=" + cookie.Value[0] + "=" + cookie.Value[1]);
            File.WriteAllLines(_path, lines.ToArray());
        }

        /// <summary>
        /// Removes the cookie when it holds the given value.
        /// </summary>
        public void DeleteCookie(string key, string value)
        {
            Dictionary<string, string[]> cookies = Read();
            string[] entry;
            // A cookie holding another value, or no cookie at all, leaves the file untouched.
            if (cookies.TryGetValue(key, out entry) && entry[1] == value)
            {
                cookies.Remove(key);
                List<string> lines = new List<string>();
                foreach (KeyValuePair<string, string[]> cookie in cookies)
                    lines.Add(cookie.Key + "=" + cookie.Value[0] + "=" + cookie.Value[1]);
                File.WriteAllLines(_path, lines.ToArray());
            }
        }

        private Dictionary<string, string[]> Read()
        {
            Dictionary<string, string[]> cookies = new Dictionary<string, string[]>();
            if (File.Exists(_path))
            {
                foreach (string line in File.ReadAllLines(_path))
                {
                    // The split keeps at most three parts, so a value may itself hold '='. For
                    // example, "k=<expiry>=a=b" reads as value "a=b". Lines with fewer parts are
                    // skipped, and a later line with the same key replaces an earlier one.
                    string[] parts = line.Split(new char[] { '=' }, 3);
                    if (parts.Length == 3)
                        cookies[parts[0]] = new string[] { parts[1], parts[2] };
                }
            }
            return cookies;
        }
    }
}
