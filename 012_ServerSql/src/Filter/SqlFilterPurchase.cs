/*
 * Builds the WHERE text for purchase rows from account, character, purchase type, expiration and
 * league criteria. Each criterion that is set is appended to the base filter with AND.
 * EraseOldExpirations switches the expiration criteria from exact matches to a test for rows
 * already expired.
 */
using System;

namespace Server.Sql.Filter
{
    public class SqlFilterPurchase : SqlFilter
    {
        public ulong? IdAccount{ get; set; }
        public ulong? IdCharacter { get; set; }
        public TypePurchase? TypePurchase { get; set; }
        public ushort? ExpirationSeason { get; set; }
        public TypeDay? ExpirationDay { get; set; }
        public Boolean EraseOldExpirations { get; set; }
        public ulong IdWorld { get; set; }
        public TypeLeague? TypeLeague { get; set; }
        public SqlFilterPurchase() 
        {
            IdAccount = null;
            IdCharacter = null;
            TypePurchase = null;
            ExpirationSeason = null;
            ExpirationDay = null;
            TypeLeague = null;
        }

        public override string GetFilter()
        {
            string s = base.GetFilter();

            if (IdAccount != null)
            {
                s += " AND IdAccount = '" + IdAccount + "' ";
            }

            if (IdCharacter != null)
            {
                s += " AND IdCharacter = '" + IdCharacter + "' ";
            }

            if (TypePurchase != null)
            {
                s += " AND TypePurchase = '" + (byte)TypePurchase.Value + "' ";
            }

            // Season 5 with day D selects rows in season 5 whose ExpirationDay is at or before D.
            // Season 5 alone selects rows of seasons before 5. With no season set, no expiration
            // condition is added.
            if (EraseOldExpirations)
            {
                if (ExpirationDay != null && ExpirationSeason != null)
                {
                    s += " AND (ExpirationSeason = '" + ExpirationSeason + "' AND ExpirationDay <= '" + (byte)ExpirationDay.Value + "') ";
                }
                else if (ExpirationSeason != null)
                {
                    s += " AND ExpirationSeason < '" + ExpirationSeason + "' ";
                }
            }
            else
            {
                // Exact matches on whichever of season and day are set.
                if (ExpirationSeason != null)
                {
                    s += " AND ExpirationSeason = '" + ExpirationSeason + "' ";
                }
                if (ExpirationDay != null)
                {
                    s += " AND ExpirationDay = '" + (byte)ExpirationDay + "' ";
                }
            }

            // Names TableTeam directly, so the query must join that table whenever TypeLeague is
            // set.
            if (TypeLeague != null)
            {
                s += " AND TableTeam.TypeLeague = '" + (byte)TypeLeague.Value + "' ";
            }

            return s;
        }
    }
}
