/*
 * Converts stat lists to and from a single pipe-separated string, and maps player types to the
 * stat groups used for them. The ConvertToRaw overloads join strings, ints or floats.
 * ConvertFromRaw splits a string back into its parts, and ConvertFloatFromRaw parses each part
 * with TryParse, turning any unreadable part into 0. All members are static and keep no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace Server.Sql.Tool.Stat
{
    public class StatHelper
    {
        public const char StatSeparator = '|';

        /// <summary>
        /// Returns a new list on each call. HB and FB get the same groups, C, G and T share
        /// BLOCKING, and every other type falls to the defensive groups in default.
        /// </summary>
        public static List<SqlStatGroup> GetSqlStatGroupByPlayerType(Player_Type type)
        {
            switch (type)
            {
                case Player_Type.QB:
                    return new List<SqlStatGroup>() { SqlStatGroup.PASSING, SqlStatGroup.RUSHING };
                case Player_Type.TE:
                    return new List<SqlStatGroup>() { SqlStatGroup.RECEIVING, SqlStatGroup.BLOCKING };
                case Player_Type.WR:
                    return new List<SqlStatGroup>() { SqlStatGroup.RECEIVING, SqlStatGroup.PUNT_RETURN };
                case Player_Type.HB:
                    return new List<SqlStatGroup>() { SqlStatGroup.RECEIVING, SqlStatGroup.RUSHING, SqlStatGroup.PUNT_RETURN };
                case Player_Type.FB:
                    return new List<SqlStatGroup>() { SqlStatGroup.RECEIVING, SqlStatGroup.RUSHING, SqlStatGroup.PUNT_RETURN };
                case Player_Type.C:
                case Player_Type.G:
                case Player_Type.T:
                    return new List<SqlStatGroup>() { SqlStatGroup.BLOCKING };
                case Player_Type.P:
                    return new List<SqlStatGroup>() { SqlStatGroup.PUNT };
                case Player_Type.K:
                    return new List<SqlStatGroup>() { SqlStatGroup.KICKING };
                default:
                    return new List<SqlStatGroup>() { SqlStatGroup.DEFENSE, SqlStatGroup.INTERCEPTION, SqlStatGroup.SACK };
            }
        }		




        /// <summary>
        /// Puts the separator between items only, so ["12","85"] gives "12|85"; a single item gives
        /// no separator, and an empty list gives an empty string.
        /// </summary>
        public static String ConvertToRaw(List<String> teamVsOpponent)
        {
            string rawTeamVsOpponent = string.Empty;
            int stop = teamVsOpponent.Count;
            int i = 1;
            foreach (String stat in teamVsOpponent)
            {
                rawTeamVsOpponent += stat;
                if (i != stop)
                    rawTeamVsOpponent += StatSeparator;
                i++;
            }
            // Any occurrence of the text "Non Numérique" in the result becomes "-", which
            // ConvertFloatFromRaw later reads back as 0.
            return rawTeamVsOpponent.Replace("Non Numérique", "-");
        }
		
		

        /// <summary>
        /// Same joining for ints, each written with the current culture's default integer format.
        /// </summary>
        public static String ConvertToRaw(List<int> offRank)
        {
            string rawOffRank = string.Empty;
            int stop = offRank.Count;
            int i = 1;
            foreach (int item in offRank)
            {
                rawOffRank += item;
                if (i != stop)
                    rawOffRank += StatSeparator;
                i++;
            }
            return rawOffRank.Replace("Non Numérique", "-");
        }

        /// <summary>
        /// Floats are converted with the invariant culture, the same culture TryParse uses to
        /// read them back.
        /// </summary>
        public static String ConvertToRaw(List<float> offStat)
        {
            string rawOffStat = string.Empty;
            int stop = offStat.Count;
            int i =1;
            foreach(float item in offStat)
            {
                rawOffStat += item.ToString(CultureInfo.InvariantCulture);
                if (i != stop)
                    rawOffStat += StatSeparator;
                i++;
            }
            return rawOffStat.Replace("Non Numérique", "-");
        }

        /// <summary>
        /// Null gives null, not an empty list. An empty string gives one empty element, and a
        /// trailing separator adds an empty last element.
        /// </summary>
        public static List<String> ConvertFromRaw(string raw)
        {
            if (raw == null)
                return null;
            else
                return new List<string>(raw.Split(StatSeparator));
        }


        /// <summary>
        /// Example: "1.5|-|3" gives 1.5, 0 and 3, and a null input gives null.
        /// </summary>
        public static List<float> ConvertFloatFromRaw(string raw)
        {
            List<String> stats = StatHelper.ConvertFromRaw(raw);
            if (stats != null)
                return (from toParse in stats select TryParse(toParse)).ToList();
            else
                return null;
        }

        public static float TryParse(string toParse)
        {
            float result = 0f;
            // NumberStyles.Any with the invariant format accepts a sign, an exponent, surrounding
            // spaces and commas as group separators, so "1,000" reads as 1000. Text that cannot be
            // parsed returns 0.
            if (float.TryParse(toParse, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out result) == true)
                return result;
            else
                return 0f;
            
        }
    }
}
