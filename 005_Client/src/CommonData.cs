/*
 * Holds client-wide static lookup data: fixed option lists of strings, plus three dictionaries
 * that stay null until Init fills them. Init maps numeric action ids to an offensive, defensive or
 * special group, registers two small tables of MotionDB and ShiftDB entries, then calls
 * Zone.InitZoneDic. Every field is static, so all callers share the same list and dictionary
 * instances, and a later Init call replaces the dictionaries for everyone. The PlaybookDisplay
 * constructor calls Init, so each new display rebuilds them.
 */
using System.Collections.Generic;

namespace Client
{
    public class CommonData
    {
        /// <summary>
        /// The public lists are mutable shared instances; adding or removing an item here changes
        /// what every consumer sees.
        /// </summary>
        public static List<string> _directionList = new List<string>() { "Left", "Right" };
        /// <summary>
        /// Values are strings, so a consumer that needs numbers must parse them; the step choices
        /// are only the odd values 1 to 7.
        /// </summary>
        public static List<string> _stepList = new List<string>() { "1", "3", "5", "7" };
        /// <summary>
        /// Gap choices run from "1" to "11" in order, as strings.
        /// </summary>
        public static List<string> _gapList = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11" };
        /// <summary>
        /// "Left" and "Right" appear both here and in _directionList, as separate list objects.
        /// </summary>
        public static List<string> _pushList = new List<string>() { "Straight", "Left", "Right" };
        public static List<string> _routeSize = new List<string>() { "Short", "Medium", "Long" };
        public static List<string> _protect = new List<string>() { "Zone", "Man" };
        /// <summary>
        /// Unlike the public lists, these two are private and reached only through GetCoverList and
        /// GetPursuitList.
        /// </summary>
        private static List<string> _manCover = new List<string>() { "Shade", "Bump" };
        private static List<string> _pursuit = new List<string>() { "Balanced", "Aggressive", "Conservative" };
        /// <summary>
        /// Null until Init runs; reading it earlier gives a null reference.
        /// </summary>
        public static Dictionary<int, Server.Sql.TypeGameGroup> ActionGameTypeGroupDic = null;

        /// <summary>
        /// Both point tables are keyed by the same integer passed as the first constructor argument
        /// of their entry.
        /// </summary>
        public static Dictionary<int, MotionDB> MotionPointDic = null;
        public static Dictionary<int, ShiftDB> ShiftPointDic = null;

        #region accessors
        /// <summary>
        /// Returns the stored list itself, not a copy, so changes made by the caller persist in the
        /// shared field.
        /// </summary>
        public static List<string> GetCoverList()
        {
            return CommonData._manCover;
        }

        public static List<string> GetPursuitList()
        {
            return CommonData._pursuit;
        }
        #endregion

        /// <summary>
        /// Each call allocates fresh dictionaries before adding, so the duplicate-key exception
        /// Dictionary.Add throws cannot arise from calling Init twice; keys within one call are
        /// unique.
        /// </summary>
        public static void Init()
        {
            // Ids are not contiguous: 12, 15, 16, 22, 23, 33, 34 and 69 get no entry, so indexing
            // with them throws KeyNotFoundException while TryGetValue returns false.
            ActionGameTypeGroupDic = new Dictionary<int, Server.Sql.TypeGameGroup>();
            // Offensif
            ActionGameTypeGroupDic.Add(1, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(2, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(3, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(4, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(5, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(6, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(7, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(8, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(9, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(10, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(11, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(13, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(14, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(17, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(18, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(19, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(20, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(21, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(24, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(25, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(26, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(27, Server.Sql.TypeGameGroup.OFFENSIVE);

            // Defensif
            ActionGameTypeGroupDic.Add(28, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(29, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(30, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(31, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(32, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(35, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(36, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(37, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(38, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(39, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(40, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(41, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(42, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(43, Server.Sql.TypeGameGroup.DEFENSIVE);
            // Ids 44 to 48 and 50 map to OFFENSIVE, and 49 to DEFENSIVE, even though they sit under
            // the defensive heading.
            ActionGameTypeGroupDic.Add(44, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(45, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(46, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(47, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(48, Server.Sql.TypeGameGroup.OFFENSIVE);
            ActionGameTypeGroupDic.Add(49, Server.Sql.TypeGameGroup.DEFENSIVE);
            ActionGameTypeGroupDic.Add(50, Server.Sql.TypeGameGroup.OFFENSIVE);

            // SpeTeam
            ActionGameTypeGroupDic.Add(51, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(52, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(53, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(54, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(55, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(56, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(57, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(58, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(59, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(60, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(61, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(62, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(63, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(64, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(65, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(66, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(67, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(68, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(70, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(71, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(72, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(73, Server.Sql.TypeGameGroup.SPECIAL);
            ActionGameTypeGroupDic.Add(74, Server.Sql.TypeGameGroup.SPECIAL);



            // Motion point
            MotionPointDic = new Dictionary<int, MotionDB>();

            // Entries pass an id, a name and two negative numeric values; the id repeats the
            // dictionary key.
            MotionPointDic.Add(1, new MotionDB(1, "P1", -4, -4));
            MotionPointDic.Add(2, new MotionDB(2, "P2", -5, -7));
            MotionPointDic.Add(3, new MotionDB(3, "P3", -6, -2.5));
            MotionPointDic.Add(4, new MotionDB(4, "P4", -10, -2.5));
            MotionPointDic.Add(5, new MotionDB(5, "P5", -14, -2.5));

            // Shift point
            ShiftPointDic = new Dictionary<int, ShiftDB>();

            // Same layout as the motion table: id, name, then two values, giving seven entries
            // keyed 1 to 7.
            ShiftPointDic.Add(1, new ShiftDB(1, "Shift1", -14, -0.5));
            ShiftPointDic.Add(2, new ShiftDB(2, "Shift2", -14, -2));
            ShiftPointDic.Add(3, new ShiftDB(3, "Shift3", -10, -0.5));
            ShiftPointDic.Add(4, new ShiftDB(4, "Shift4", -10, -2));
            ShiftPointDic.Add(5, new ShiftDB(5, "Shift5", -7, -2));
            ShiftPointDic.Add(6, new ShiftDB(6, "Shift6", -5, -0.5));
            ShiftPointDic.Add(7, new ShiftDB(7, "Shift7", -5, -2));


            // Runs last, after both point tables exist.
            Zone.InitZoneDic();
        }
    }
}
