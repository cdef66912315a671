/*
 * Enforces roster size limits when a team fires, hires or trades players, using SqlQuery lookups
 * of the team's players, open contract offers and open transfer offers. The public fire and hire
 * checks pass no pending transfer, while IsTransferAllowed picks a fire or a hire check from which
 * draft player ids the transfer sets and whether an origin team is given. Open transfer offers are
 * netted into one signed count, and each check applies only the side of that count that works
 * against it. A roster is queried only when the caller passes null.
 */
using System;
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;

namespace Tool.Roster
{
    public class RosterCheck
    {
        #region Instance

        private static RosterCheck _instance;

        /// <summary>
        /// Creates the shared instance on first access and returns the same one afterwards.
        /// </summary>
        public static RosterCheck Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RosterCheck();
                }
                return _instance;
            }
        }

        #endregion

        #region CheckRule

        /// <summary>
        /// A fire is refused once the counted roster is 30 or fewer, and a hire once it reaches 53
        /// or more.
        /// </summary>
        private const Int32 _MAX_ROSTER = 53;
        private const Int32 _MIN_ROSTER = 30;

        private SqlDictionaryPlayer GetRoster(UInt64 idTeam, SqlHandler connection)
        {
            return SqlQuery.Select<SqlTablePlayer, SqlDictionaryPlayer>(
                new SqlFilterPlayer { IdTeam = idTeam }, connection);
        }

        public bool IsFireAllowed(UInt64 idTeam, SqlDictionaryPlayer roster, SqlHandler connection)
        {
            return this.IsFireAllowed(idTeam, null, roster, connection);
        }

        private bool IsFireAllowed(UInt64 idTeam, SqlTransfert newTransfer, SqlDictionaryPlayer roster, SqlHandler connection)
        {
            if (roster == null)
            {
                roster = this.GetRoster(idTeam, connection);
            }

            Int32 count = roster.Data.Count;

            // Only a net loss from open transfers lowers the count: 32 players with a diff of -3
            // gives 29, so firing is refused, while a diff of +2 leaves 32.
            count += Math.Min(0, this.GetTransferDiff(idTeam, newTransfer, connection));

            if (count <= _MIN_ROSTER)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each open offer with neither draft player id set adds 1, each with both set subtracts 1,
        /// and one with a single id set adds nothing. An offer for the same player as newTransfer
        /// is skipped.
        /// </summary>
        private Int32 GetTransferDiff(UInt64 idTeam, SqlTransfert newTransfer, SqlHandler connection)
        {
            SqlDictionaryTransfert transferList = SqlQuery.Select<SqlTableTransfert, SqlDictionaryTransfert>(
                new SqlFilterTransfert { IdTeam = idTeam, IsOffer = true }, connection);

            Int32 sum = 0;
            foreach (var transfer in transferList.Data.Values)
            {
                if (newTransfer != null &&
                    newTransfer.IdPlayer == transfer.IdPlayer)
                {
                    continue;
                }

                if (transfer.DraftPlayerMainIdPlayer == 0 &&
                    transfer.DraftPlayerOptionValueIdPlayer == 0)
                {
                    sum++;
                }

                if (transfer.DraftPlayerMainIdPlayer != 0 &&
                    transfer.DraftPlayerOptionValueIdPlayer != 0)
                {
                    sum--;
                }
            }

            return sum;
        }

        public bool IsHireAllowed(UInt64 idTeam, SqlDictionaryPlayer roster, SqlHandler connection)
        {
            return this.IsHireAllowed(idTeam, null, roster, connection);
        }

        private bool IsHireAllowed(UInt64 idTeam, SqlTransfert newTransfer, SqlDictionaryPlayer roster, SqlHandler connection)
        {
            SqlTeam team = SqlQuery.SelectUnique<SqlTeam, SqlTableTeam>(new SqlFilterTeam { Id = idTeam }, connection);
            // The size limit applies only when the team has a nonzero owner without the roster
            // option. Otherwise hiring is always allowed.
            if (team.IdOwner != 0 && !Purchase.PurchaseCheck.Instance.IsRosterOption((UInt64)team.IdOwner, connection))
            {

                if (roster == null)
                {
                    roster = this.GetRoster(idTeam, connection);
                }

                SqlDictionaryContract contractList = SqlQuery.Select<SqlTableContract, SqlDictionaryContract>(
                    new SqlFilterContract { IdTeam = idTeam, IsOffer = true }, connection);

                Int32 count = roster.Data.Count;
                count += contractList.Data.Count;
                // Only a net gain is added: 50 players plus 2 contract offers plus a diff of 1
                // gives 53, so hiring is refused.
                count += Math.Max(0, this.GetTransferDiff(idTeam, newTransfer, connection));

                if (count >= _MAX_ROSTER)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A transfer with exactly one draft player id set is allowed without any roster check.
        /// </summary>
        public bool IsTransferAllowed(UInt64 idTeamOrigin, SqlTransfert transfer, SqlDictionaryPlayer roster, SqlHandler connection)
        {
            if (transfer.DraftPlayerMainIdPlayer != 0 &&
                transfer.DraftPlayerOptionValueIdPlayer == 0)
            {
                return true;
            }

            if (transfer.DraftPlayerMainIdPlayer == 0 &&
                transfer.DraftPlayerOptionValueIdPlayer != 0)
            {
                return true;
            }

            if (transfer.DraftPlayerMainIdPlayer == 0 &&
                transfer.DraftPlayerOptionValueIdPlayer == 0)
            {
                // With neither id set, a nonzero origin team is checked for losing a player.
                // Without one, the receiving team in transfer.IdTeam is checked for gaining one.
                if (idTeamOrigin != 0)
                {
                    return this.IsFireAllowed(idTeamOrigin, transfer, roster, connection);
                }

                return this.IsHireAllowed((UInt64)transfer.IdTeam, transfer, roster, connection);
            }

            if (transfer.DraftPlayerMainIdPlayer != 0 &&
                transfer.DraftPlayerOptionValueIdPlayer != 0)
            {
                // With both ids set, the roles swap: the origin team is checked for a hire and the
                // receiving team for a fire.
                if (idTeamOrigin != 0)
                {
                    return this.IsHireAllowed(idTeamOrigin, transfer, roster, connection);
                }

                return this.IsFireAllowed((UInt64)transfer.IdTeam, transfer, roster, connection);
            }

            return false;
        }

        #endregion
    }
}
