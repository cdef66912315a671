/*
 * Removes a manager from the game and returns their team to its default, unowned state.
 * EraseManagerTeam loads the manager and resets the first team it owns in its world. It then
 * deletes the manager's image and manager row, and the four game plan tables for the manager's
 * IdTeam, then calls RestoreTeamGame. Every step reuses the caller's sqlHandler. The first failing
 * StatusInfo is returned at once, so later steps are skipped.
 */
using Server.Sql;
using Server.Sql.Filter;
using Server.Sql.Object;
using Server.Sql.Table;
using Server.Tool;
using System.Linq;
using Tool.Team;

namespace Tool.Purchase
{
    public class PurchaseExpire
    {
        static PurchaseExpire _instance;

        /// <summary>
        /// Creates the single shared instance on first access.
        /// </summary>
        public static PurchaseExpire Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PurchaseExpire();
                return _instance;
            }
        }

        public StatusInfo EraseManagerTeam(ulong idOwner, SqlHandler sqlHandler)
        {
            StatusInfo statusInfo = new StatusInfo();

            SqlManager sqlManager = SqlQuery.SelectUnique<SqlManager, SqlTableManager>(new SqlFilterManager { Id = idOwner }, sqlHandler);
            // If the manager is missing, nothing has been changed yet when the error is returned.
            if (sqlManager == null)
                return new StatusInfo("ERROR_ERASE_MANAGER");

            SqlDictionaryTeam sqlDictionaryTeam = SqlQuery.Select<SqlTableTeam, SqlDictionaryTeam>(new SqlFilterTeam { IdOwner = sqlManager.Id, IdWorld = sqlManager.IdWorld}, sqlHandler);
            statusInfo = sqlDictionaryTeam.StatusInfoValue;
            if (!statusInfo.Status)
                return statusInfo;
            
            // A manager who owns no team skips the reset, but the rest of the deletion still runs.
            if (sqlDictionaryTeam.Data.Count > 0)
            {
                // Only the first team in the dictionary is reset.
                SqlTeam sqlTeam = sqlDictionaryTeam.Data.FirstOrDefault().Value;

                // Icon id 1 is the value the team is reset to and is never deleted; only ids above
                // 1 are removed.
                if (sqlTeam.IdImageIcon > 1 && sqlTeam.IdImageIcon != null)
                {
                    statusInfo = SqlQuery.Delete<SqlTableImage>(new SqlFilter { Id = sqlTeam.IdImageIcon }, sqlHandler);
                    if (!statusInfo.Status)
                        return statusInfo;
                }

                SqlDefaultTeam defaultTeam = SqlQuery.SelectUnique<SqlDefaultTeam, SqlTableDefaultTeam>(new SqlFilter { Id = sqlTeam.IdDefaultTeam }, sqlHandler);
                if (defaultTeam == null)
                    return new StatusInfo("ERROR_ERASE_MANAGER");

                SqlName city = SqlQuery.SelectUnique<SqlName, SqlTableDefaultCity>(new SqlFilter { Id = sqlTeam.IdDefaultCity }, sqlHandler);
                if (city == null)
                    return new StatusInfo("ERROR_ERASE_MANAGER");

                // Owner 0, the default team name and city, and icon 1 together make up the unowned
                // state saved by the update below.
                sqlTeam.IdOwner = 0;
                sqlTeam.Name = defaultTeam.Name;
                sqlTeam.City = city.Name;
                sqlTeam.IdImageIcon = 1;

                statusInfo = SqlQuery.Update<SqlTableTeam>(sqlTeam, sqlHandler);
                if (!statusInfo.Status)
                    return statusInfo;
            }

            if (sqlManager.IdImage > 1 && sqlManager.IdImage != null)
            {
                statusInfo = SqlQuery.Delete<SqlTableImage>(new SqlFilter { Id = sqlManager.IdImage }, sqlHandler);
                if (!statusInfo.Status)
                    return statusInfo;
            }

            // Later steps still read IdTeam from the in-memory sqlManager, so deleting the row
            // here does not lose it.
            statusInfo = SqlQuery.Delete<SqlTableManager>(sqlManager, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            statusInfo = SqlQuery.Delete<SqlTableGamePlanOffensive>(new SqlFilterGamePlan { IdTeam = sqlManager.IdTeam }, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            statusInfo = SqlQuery.Delete<SqlTableGamePlanDefensive>(new SqlFilterGamePlan { IdTeam = sqlManager.IdTeam }, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            statusInfo = SqlQuery.Delete<SqlTableGamePlanSpecial>(new SqlFilterGamePlan { IdTeam = sqlManager.IdTeam }, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            statusInfo = SqlQuery.Delete<SqlTableGamePlanCriteria>(new SqlFilterGamePlan { IdTeam = sqlManager.IdTeam }, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            // IdTeam.Value throws if the manager has no IdTeam. The id is cast to uint for
            // RestoreTeamGame.
            statusInfo = TeamOperation.Instance.RestoreTeamGame((uint)sqlManager.IdTeam.Value, null, sqlHandler);
            if (!statusInfo.Status)
                return statusInfo;

            // On success, this is the status returned by RestoreTeamGame.
            return statusInfo;
        }
    }
}
