using Server.Sql;

namespace DataBaseLite.Handler
{
    public static class TypeDayExtension
    {
        /// <summary>The day of the season numbered num (TypeDay is stored as that number).</summary>
        public static TypeDay NumToDay(this int num)
        {
            return (TypeDay)num;
        }
    }
}
