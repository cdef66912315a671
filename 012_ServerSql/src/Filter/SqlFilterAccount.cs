namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableAccount by id or by sponsorship code.
    /// </summary>
    [Serializable]
    public class SqlFilterAccount : SqlFilter
    {
        public ulong? IdSponsorship;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdSponsorship != null)
                query += " AND IdSponsorship = " + IdSponsorship.Value + " ";

            return query;
        }
    }
}
