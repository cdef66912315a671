namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Selects the two teams of a match from TableTeam.
    /// </summary>
    [Serializable]
    public class SqlFilterPlayerTeam : SqlFilter
    {
        public ulong IdTeam1;
        public ulong IdTeam2;

        public SqlFilterPlayerTeam(ulong idTeam1, ulong idTeam2)
        {
            IdTeam1 = idTeam1;
            IdTeam2 = idTeam2;
        }

        public override string GetFilter()
        {
            return base.GetFilter() + " AND ( ID = " + IdTeam1 + " OR ID = " + IdTeam2 + " ) ";
        }
    }
}
