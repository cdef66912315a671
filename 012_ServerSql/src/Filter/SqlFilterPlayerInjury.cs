/*
 * Builds the WHERE text for player injury queries, using column prefixes for TablePlayerInjury,
 * TablePlayer and TableTeam, which match the three-table join in SqlTablePlayerInjury. Each
 * non-null field appends one AND clause after the base filter, and null fields add nothing.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilterPlayerInjury: SqlFilter
    {
        public UInt64? IdPlayer;
        public UInt32? IdTeam;
        public UInt32? IdWorld;
        public UInt32? Id;
        public UInt32? Day;
        public TypeLeague? TypeLeague;

        public SqlFilterPlayerInjury()
        {
            this.IdPlayer       = null;
            this.IdTeam         = null;
            this.IdWorld        = null;
            this.TypeLeague     = null;
            this.Day            = null;
        }

        public override string GetFilter()
        {
            string strReturn = base.GetFilter();
            if (IdPlayer != null)
            {
                strReturn += " AND TablePlayerInjury.IdPlayer = " + IdPlayer + " ";
            }
            if (IdTeam != null)
            {
                strReturn += " AND TablePlayer.IdTeam = " + IdTeam + " ";
            }
            if (IdWorld != null)
            {
                strReturn += " AND TablePlayer.IdWorld = '" + IdWorld + "' ";
            }
            if (TypeLeague != null)
            {
                // The enum is written as its byte value inside quotes; for example, a league whose
                // byte value is 1 gives " AND TableTeam.TypeLeague = '1' ".
                strReturn += " AND TableTeam.TypeLeague = '" + (byte)TypeLeague + "' ";
            }
            if (Day != null)
            {
                strReturn += " AND TablePlayerInjury.Day = " + Day + " ";
            }
            // The constructor does not reset Id, but it starts as null by field default, so it
            // filters only once it is assigned.
            if (Id != null)
            {
                strReturn += " AND TablePlayerInjury.Id = " + Id + " ";
            }

            return (strReturn);
        }
    }
}
