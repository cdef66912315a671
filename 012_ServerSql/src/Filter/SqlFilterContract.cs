/*
 * Builds the WHERE text for contract queries. It starts from the base filter and appends one AND
 * clause, qualified with TableContract, for each criterion that is set.
 */
namespace Server.Sql.Filter
{
    using System;

    /// <summary>
    /// Filter of TableContract; each set criterion adds an AND clause, null criteria add nothing.
    /// </summary>
    [Serializable]
    public class SqlFilterContract : SqlFilter
    {
        public ulong? IdTeam;
        public ulong? IdPlayer;
        public ulong? IdWorld;
        public bool? IsOffer;

        public override string GetFilter()
        {
            string query = base.GetFilter();

            if (IdTeam != null)
                query += " AND TableContract.IdTeam = " + IdTeam.Value + " ";
            if (IdPlayer != null)
                query += " AND TableContract.IdPlayer = " + IdPlayer.Value + " ";
            if (IdWorld != null)
                query += " AND TableContract.IdWorld = " + IdWorld.Value + " ";
            // IsOffer is written as 1 or 0, so true gives "TableContract.IsOffer = 1".
            if (IsOffer != null)
                query += " AND TableContract.IsOffer = " + Convert.ToInt32(IsOffer.Value) + " ";

            return query;
        }
    }
}
