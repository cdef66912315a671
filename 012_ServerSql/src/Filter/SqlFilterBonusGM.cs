namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TypeBonusGM: the offense or the defense bonuses.
    /// </summary>
    [Serializable]
    public class SqlFilterBonusGM : SqlFilter
    {
        public bool? IsOffense;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IsOffense != null)
                query += " AND IsOffense = " + Convert.ToInt32(IsOffense.Value) + " ";

            return query;
        }
    }
}
