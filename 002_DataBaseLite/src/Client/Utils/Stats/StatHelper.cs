/*
 * Packs a list of stat strings into one '|'-separated string and splits it back. For example,
 * ["3", "Non Numérique"] becomes "3|-"; an empty list gives an empty string, and an empty string
 * splits back to a single empty entry.
 */
using System;
using System.Collections.Generic;

namespace Client.Utils.Stats
{
    public class StatHelper
    {
        public const char StatSeparator = '|';

        public static string ConvertToRaw(List<string> teamVsOpponent)
        {
            string result = string.Empty;
            int totalCount = teamVsOpponent.Count;
            int count = 1;

            foreach (string str in teamVsOpponent)
            {
                result += str;
                if (count != totalCount)
                    result += StatSeparator;
                count++;
            }

            return result.Replace("Non Numérique", "-");
        }

        public static List<string> ConvertFromRaw(string raw)
        {
            if (raw == null)
                return null;
            return new List<string>(raw.Split(new char[] { StatSeparator }));
        }
    }
}
