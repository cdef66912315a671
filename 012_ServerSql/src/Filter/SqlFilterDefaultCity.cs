namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableDefaultCity: the stock cities of one continent, or all when none is set.
    /// </summary>
    [Serializable]
    public class SqlFilterDefaultCity : SqlFilter
    {
        public byte? TypeContinent;

        public override string GetFilter()
        {
            string query = base.GetFilter();
            if (TypeContinent != null)
                query += " AND TypeContinent = " + TypeContinent.Value + " ";
            return query;
        }
    }
}
