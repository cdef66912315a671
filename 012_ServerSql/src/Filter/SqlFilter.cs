/*
 * Builds the text of SQL WHERE and ORDER BY clauses from nullable criteria. The base filter yields
 * either an ID match or the always-true " 0 = 0 ", so each subclass calls it first and then
 * appends one " AND ..." condition for every field that is not null. Null fields add nothing, and
 * ordering is always by ID.
 */
using System;

namespace Server.Sql.Filter
{
    [Serializable]
    public class SqlFilter
    {
        public ulong? Id;

        public SqlFilter()
        {
            Id = null;
        }

        public SqlFilter(ulong? id)
        {
            Id = id;
        }

        /// <summary>
        /// With Id = 7 the result is " ID = 7 ". With Id null it is " 0 = 0 ", which keeps the
        /// WHERE clause valid and lets appended AND terms follow it.
        /// </summary>
        public virtual string GetFilter()
        {
            var strReturn = " 0 = 0 ";
            if (Id != null)
            {
                strReturn = " ID = " + Id + " ";
            }
            return strReturn;
        }

        public virtual string GetOrderBy()
        {
            return "ID ";
        }
    }

    public class SqlFilterTransfert : SqlFilter
    {
        public ulong? IdTeam;
        public ulong? IdPlayer;
        public bool? IsOffer;
        public ulong? IdWorld;

        public SqlFilterTransfert()
        {
            IdTeam = null;
            IdPlayer = null;
            IsOffer = null;
            IdWorld = null;
        }

        /// <summary>
        /// Example: Id null, IdTeam 5 and IsOffer true give " 0 = 0  AND IdTeam = 5  AND IsOffer =
        /// 1 ", since Convert.ToInt32 maps true to 1 and false to 0.
        /// </summary>
        public override string GetFilter()
        {
            var strReturn = base.GetFilter();

            if (IdTeam != null)
            {
                strReturn += " AND IdTeam = " + IdTeam.Value + " ";
            }

            if (IdPlayer != null)
            {
                strReturn += " AND IdPlayer = " + IdPlayer.Value + " ";
            }

            if (IsOffer != null)
            {
                strReturn += " AND IsOffer = " + Convert.ToInt32(IsOffer.Value) + " ";
            }

            if (IdWorld != null)
            {
                strReturn += " AND IdWorld = " + IdWorld.Value + " ";
            }

            return strReturn;
        }
    }

    public class SqlFilterStatRanking : SqlFilter
    {
        public TypeLeague? League;
        public uint? Season;
        public ulong? PlayerId;
        public ulong? TeamId;
        public ulong? IdStatMatch;
        public TypeMatch? TypeMatch;

        /// <summary>
        /// These conditions name the StatMatch, TablePlayer and StatTeam tables, so the query this
        /// filter is used with has to expose those names. Values are written inside single quotes.
        /// </summary>
        public override string GetFilter()
        {
            var strReturn = base.GetFilter();

            if (IdStatMatch != null)
            {
                strReturn += " AND StatMatch.ID =  '" + IdStatMatch + "' ";
            }

            if (TypeMatch != null)
            {
                strReturn += " AND StatMatch.TypeMatch =  '" + (int) TypeMatch.Value + "' ";
            }

            if (League != null)
            {
                strReturn += " AND StatMatch.TypeLeague =  '" + (int)League.Value + "' ";
            }

            if (Season != null)
            {
                strReturn += " AND StatMatch.Season =  '" + (int) Season.Value + "' ";
            }

            if (PlayerId != null)
            {
                strReturn += " AND TablePlayer.ID =  '" + PlayerId + "' ";
            }

            if (TeamId != null)
            {
                strReturn += " AND StatTeam.IdTeam =  '" + TeamId + "' ";
            }

            return strReturn;
        }
    }

    public class SqlFilterObjective:SqlFilter
    {
        public TypeManager? Manager;

        public SqlFilterObjective()
        {
            Manager = null;
        }

        public override string GetFilter()
        {
            var strReturn = base.GetFilter();

            if (Manager != null)
            {
                // The enum is written as its integer value.
                strReturn += " AND TypeManager = " + (int)Manager.Value + " ";
            }

            return strReturn;
        }
    }
}
