namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableInfoData by the name of the setting.
    /// </summary>
    [Serializable]
    public class SqlFilterInfoData : SqlFilter
    {
        public string Name;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (Name != null)
                query += " AND Name = '" + Name.Replace("'", "''") + "' ";

            return query;
        }
    }
}
