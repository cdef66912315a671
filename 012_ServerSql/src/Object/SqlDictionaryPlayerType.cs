using System;
using System.Reflection;
using System.Windows.Media;

namespace Server.Sql.Object
{
    /// <summary>
    /// Typed collection of player type rows.
    /// </summary>
    [Serializable()]
    public class SqlDictionaryPlayerType : SqlDictionary<SqlPlayerType>
    {
        private static readonly string[] Letters = { "A", "B", "C", "D", "E" };

        public SqlDictionaryPlayerType() {}

        /// <summary>
        /// Grades a player's characteristic against the best value his position's creation allows
        /// (the client's roster and player sheets): a letter A to E, or the value itself, and the
        /// grade's colour. False when his position or the characteristic is not known.
        /// </summary>
        public bool GetCharacteristicNotation(SqlPlayer player, string characteristic, ref string notation, ref Color color, bool letter)
        {
            SqlPlayerType type;
            if (player.IdPlayerType == null || !Data.TryGetValue((ulong)player.IdPlayerType.Value, out type))
                return false;
            PropertyInfo valueProperty = typeof(SqlPlayer).GetProperty(characteristic);
            PropertyInfo maxProperty = typeof(SqlPlayerType).GetProperty(characteristic + "_Creation_Max");
            object value = valueProperty == null ? null : valueProperty.GetValue(player, null);
            if (value == null || maxProperty == null)
                return false;
            float v = Convert.ToSingle(value);
            float max = Convert.ToSingle(maxProperty.GetValue(type, null));
            float ratio = max > 0 ? v / max : 0;
            int grade = ratio >= 0.9f ? 0 : ratio >= 0.75f ? 1 : ratio >= 0.6f ? 2 : ratio >= 0.45f ? 3 : 4;
            notation = letter ? Letters[grade] : ((int)Math.Round(v)).ToString();
            color = grade == 0 ? Colors.ForestGreen : grade == 1 ? Colors.YellowGreen : grade == 2 ? Colors.Gold : grade == 3 ? Colors.Orange : Colors.OrangeRed;
            return true;
        }
    }
}
