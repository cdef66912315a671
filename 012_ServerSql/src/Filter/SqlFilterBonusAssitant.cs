namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TypeBonusAssitant by the head coach bonus it belongs to.
    /// </summary>
    [Serializable]
    public class SqlFilterBonusAssitant : SqlFilter
    {
        public byte? IdTypeBonusHC;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdTypeBonusHC != null)
                query += " AND IdTypeBonusHC = " + IdTypeBonusHC.Value + " ";

            return query;
        }
    }
}
